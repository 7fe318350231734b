/*
 * Two node kinds, Drive and Folder, valued 0 and 1 in declaration order.
 */
namespace SOLNEVEX.Tree
{
    public enum NodeType
    {
        Drive,
        Folder
    }
}
