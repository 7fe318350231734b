/*
 * Declares one contract, Draw, for objects that render themselves.
 */
using System.Windows.Forms;

namespace SOLNEVEX.Data
{
    interface Drawing
    {
        void Draw();
    }
}
