/// <summary>
/// Результат операций с профилями.
/// </summary>
public enum ErrorCode
{
    None,
    ok,
    fieldIsEmpty,
    profileIsExit,
    profileDoesNotExit
}
