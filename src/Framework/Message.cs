/// <summary>
/// A message sent through MsgMgr; Params holds what the sender passed.
/// </summary>
public class Message
{
    public object[] Params;

    public Message(object[] args)
    {
        Params = args;
    }
}
