/// <summary>
/// Отправитель уведомления, которому сообщают, принято ли оно.
/// </summary>
public interface INotificationCallback
{
    void SuccessfulCallback();

    void FailedCallback();
}
