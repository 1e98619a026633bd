/*
 * A bool kept in a shared asset, with no add-and-notify method.
 */
namespace CybeVo
{
    public class BoolVariable : ScriptableVariable<bool>
    {
    }
}
