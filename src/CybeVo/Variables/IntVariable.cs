namespace CybeVo
{
    public class IntVariable : ScriptableVariable<int>
    {
    }
}
