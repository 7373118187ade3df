namespace Melvania.Base.Structure
{
    /// <summary>
    /// Base of the controllers; the scene holds one of each, reached through Get&lt;T&gt;().
    /// </summary>
    public class SingletonMonoBehaviour : BaseMonoBehaviour
    {
    }
}
