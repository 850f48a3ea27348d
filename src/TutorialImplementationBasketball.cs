/// <summary>
/// Adds nothing to TutorialImplementation; all of its behaviour is inherited.
/// </summary>
public class TutorialImplementationBasketball : TutorialImplementation
{
}
