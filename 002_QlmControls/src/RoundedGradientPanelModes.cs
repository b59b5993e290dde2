using System;

namespace QlmControls
{
    /// <summary>
    /// The corners of a RoundedGradientPanel that are drawn rounded.
    /// </summary>
    [Flags]
    public enum CornerCurveMode
    {
        None = 0,
        TopLeft = 1,
        TopRight = 2,
        BottomLeft = 4,
        BottomRight = 8,
        BottomRight_BottomLeft = BottomRight | BottomLeft,
        All = TopLeft | TopRight | BottomLeft | BottomRight
    }

    /// <summary>
    /// The gradient direction of a RoundedGradientPanel. Each value but None has the number of the
    /// System.Drawing.Drawing2D.LinearGradientMode of the same name.
    /// </summary>
    public enum LinearGradientMode
    {
        None = -1,
        Vertical = 1
    }
}
