/// <summary>
/// Names a mouse input source: none, scroll wheel, X or Y.
/// </summary>
public enum MouseCodeEnum
{
    None,
    ScrollWheel,
    X,
    Y
}
