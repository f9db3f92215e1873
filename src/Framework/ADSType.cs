/// <summary>
/// Ad networks, in the order ADSManage may prefer them.
/// </summary>
public enum ADSType
{
    UNION,
    YOMOB,
}
