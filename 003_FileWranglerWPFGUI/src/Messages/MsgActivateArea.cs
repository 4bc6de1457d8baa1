/*
 * Immutable message that carries the ActivationArea given at construction.
 */
namespace FileWrangler.WPFGUI.Messages
{
    public class MsgActivateArea
    {
        public MsgActivateArea(Constant.ActivationArea area)
        {
            _area = area;
        }

        public Constant.ActivationArea Area { get { return _area; } }

        private readonly Constant.ActivationArea _area;
    }
}
