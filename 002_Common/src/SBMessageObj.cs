/*
 * Base for message windows: showing a message starts the Bounce animation on the Content child,
 * when that child exists, without waiting for it to finish.
 */
using Engine.Message;
using UnityEngine;
using System.Collections;

public abstract class SBMessageObj : BaseMessage
{
    protected override IEnumerator ShowMessage()
    {
        GameObject content = transform.ExBindGameObject("Content");

        if (content != null)
        {
            StartCoroutine(content.animation.ExWaitForAnimation("Bounce"));
        }

        yield break;
    }
}
