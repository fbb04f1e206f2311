/*
 * Defines the messages the distributer queues and replays: each carries a type tag that picks its
 * reuse pool, a Process step that acts on it and a Recycle step that empties it; the block message
 * passes its stored string to its block's callback.
 */
using System;
using UnityEngine;

public class NativeMessage
{
    public enum MessageType
    {
        MessageTypeNone,
        MessageTypeBlock,
        MessageTypeNotification,
        MessageTypeDownload
    }
    public MessageType messageType;
    public virtual void Process()
    {
    }

    public virtual void Recycle()
    {

    }
}
public class NativeMessageBlock : NativeMessage
{
    public NativeCommunicaterBlock block;
    public string paramStr;

    public NativeMessageBlock()
    {
        messageType = MessageType.MessageTypeBlock;
    }

    override public void Process()
    {
        try
        {
            Debug.Log("Process , message = " + paramStr + ", id = "  + (block != null ? block.block_id : null));
            if (block != null)
            {
                block.Run(paramStr);
            }
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }
    /// <summary>
    /// Dropping the block reference keeps a pooled message from holding its callback alive.
    /// </summary>
    public override void Recycle()
    {
        this.block = null;
        this.paramStr = null;
    }
}
