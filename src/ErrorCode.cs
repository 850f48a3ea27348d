/// <summary>
/// Результат операций с профилями.
/// </summary>
public enum ErrorCode
{
    ok,
    fieldIsEmpty,
    profileIsExit,
    profileDoesNotExit
}
