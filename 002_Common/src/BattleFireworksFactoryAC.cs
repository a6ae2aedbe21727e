/*
 * Runs fireworks in a loop while active. Enabling shows every firework, each one that finishes is
 * relaunched after a random 0.3 to 0.8 second delay, and disabling hides them all.
 */
using System.Collections;
using UnityEngine;

public class BattleFireworksFactoryAC : MonoBehaviour
{
    public BattleFireworksAC[] Fireworks;

    private void Awake()
    {
        // Init runs in Awake so that each firework can call ReFire before any Show.
        Fireworks.ForEach(f=>f.Init(this));
    }

    private void OnEnable()
    {
        Fireworks.ForEach(f => f.Show());
    }

    private void OnDisable()
    {
        Fireworks.ForEach(f => f.gameObject.SetActive(false));
    }

    public void ShowFires()
    {
        gameObject.SetActive(true);
    }

    public void HideFires()
    {
        gameObject.SetActive(false);
    }

    public void ReFire(BattleFireworksAC fire)
    {
        // The delay runs on the factory, so pending relaunches stop when the factory is disabled.
        StartCoroutine(DelayShow(fire));
    }

    private IEnumerator DelayShow(BattleFireworksAC fire)
    {
        yield return new WaitForSeconds(RandomEx.GetFloat(0.3f, 0.8f));
        fire.Show();
    }
}
