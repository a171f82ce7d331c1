/// <summary>
/// Gives scripts the current control scheme of the <see cref="InputManager"/>.
/// </summary>
public class InputManagerService
{
    private readonly InputManager inputManager;

    public InputManager.ControlScheme CurrentControlScheme => inputManager.GetCurrentControlScheme();

    public InputManagerService(InputManager inputManager)
    {
        this.inputManager = inputManager;
    }
}
