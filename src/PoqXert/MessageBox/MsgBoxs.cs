/*
 * Message box vocabulary: button sets, icon style, the chosen result, and a delegate that receives
 * that result with an id.
 */
namespace PoqXert.MessageBox
{
    public enum DialogResult
    {
        YES_OK,
        NO,
        CANCEL,
    }

    public delegate void DialogResultMethod(int id, DialogResult result);

    public enum MsgBoxButtons
    {
        OK,
        OK_CANCEL,
        YES_NO,
        YES_NO_CANCEL,
    }

    public enum MsgBoxStyle
    {
        Information,
        Question,
        Warning,
        Error,
    }
}
