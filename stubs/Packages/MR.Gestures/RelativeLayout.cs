// Stand-in for the MR.Gestures package, which the registry does not serve: a RelativeLayout that reports a two-finger rotation.
using System;

namespace MR.Gestures
{
    public class RotateEventArgs : EventArgs
    {
    }

    public class RelativeLayout : Xamarin.Forms.RelativeLayout
    {
        public event EventHandler<RotateEventArgs> Rotated;

        // Called by whatever reads the touch screen when a rotation gesture on this layout is recognised.
        public virtual void OnRotated(RotateEventArgs e) => Rotated?.Invoke(this, e);
    }
}
