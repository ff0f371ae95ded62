/// <summary>
/// Contract for input receivers; menus can also be shown or hidden.
/// </summary>
public interface IInputResponder
{
	void ProcessInput(InputEvent e);
}

public interface IMenu : IInputResponder
{
	void Show(bool state);
}
