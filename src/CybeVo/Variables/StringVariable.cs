/*
 * A string kept in a shared asset, set and watched through ScriptableVariable.
 */
namespace CybeVo
{
    public class StringVariable : ScriptableVariable<string>
    {
    }
}
