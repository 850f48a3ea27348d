/// <summary>
/// Контроллер клиента.
/// </summary>
public interface IClientController
{
}
