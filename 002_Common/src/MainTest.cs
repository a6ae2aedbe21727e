/*
 * Coroutine timing experiment. Start launches three requests whose id string doubles as the wait
 * in seconds, and stopBtn cancels every coroutine on this component.
 */
using UnityEngine;
using System.Collections;
using System;

public class MainTest : MonoBehaviour
{
    void Start()
    {
        // All three start in the same frame, so the immediate logs appear as 3, 1, 2 while the
        // delayed logs arrive as 1, 2, 3.
        StartCoroutine(request("3"));
        StartCoroutine(request("1"));
        StartCoroutine(request("2"));
    }

    IEnumerator request(string id)
    {
        DebugEx.Log("ID----------------------" + id);
        // Convert.ToSingle parses the id, so a non-numeric id throws here; "3" becomes a 3-second
        // wait.
        float time = Convert.ToSingle(id);
        yield return new WaitForSeconds(time);
        DebugEx.Log(id);
    }

    public void stopBtn()
    {
        StopAllCoroutines();
    }

    IEnumerator Countdown()
    {
        float timer = 10;

        while (timer >= 0)
        {
            Debug.Log("Countdown" + timer);
            yield return 0;

            timer -= Time.deltaTime;
        }

        Debug.Log("This message appears after 10 seconds!");
    }

    IEnumerator SayHello5Times()
    {
        for (int i = 0; i < 5; i++)
        {
            Debug.Log("hello" + i);
            yield return 0;
        }
        Debug.Log("SayHello5Times finished");
    }

    IEnumerator waitTime()
    {
        yield return new WaitForSeconds(3.0f);
        DebugEx.Log("Count down ! ");
    }

    IEnumerator SaySomeThings()
    {
        Debug.Log("The routine has started");

        yield return StartCoroutine(Wait(1));
        Debug.Log("1 second has passed since the last message");

        yield return StartCoroutine(Wait(2.5f));
        Debug.Log("2.5 seconds have passed since the last message");
    }

    IEnumerator Wait(float duration)
    {
        float timer = 0;

        // Adds frame time until the duration passes; yield return 0 resumes on the next frame.
        while (timer < duration)
        {
            yield return 0;

            timer += Time.deltaTime;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
