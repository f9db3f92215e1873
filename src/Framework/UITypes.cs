/// <summary>
/// Data handed to a panel when it is shown.
/// </summary>
public interface IUIData
{
}

/// <summary>
/// Panel layers, drawn in this order.
/// </summary>
public enum UILevel
{
    Common,
    Forward,
    Toast,
}

public enum UIMoveType
{
    Fixed,
}
