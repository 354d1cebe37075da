/// <summary>
/// Base of every full-screen menu that FlowManager switches between.
/// </summary>
public abstract class Menu : BaseUI
{
}
