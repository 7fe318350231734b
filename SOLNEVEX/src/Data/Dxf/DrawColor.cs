/*
 * Names three draw states, valued 0, 1 and 2 by declaration order.
 */
namespace SOLNEVEX.Data.Dxf
{
    public enum DrawColor
    {
        Normal,
        BackImage,
        Selected
    }
}
