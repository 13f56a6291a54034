/// <summary>
/// Adds no members; it is a Controller under its own type.
/// </summary>
public class ControllerEnemyFollow : Controller
{
}
