/*
 * Trigger volume that ends a mission when a collider on the Aircraft layer stays inside it. In
 * airport mode it hides its renderer and waits until the game manager allows finishing. It then
 * shows a completion dialog once and finishes after fifteen seconds. Otherwise it keeps turning
 * toward a ring position and finishes after one second. Both paths check and set the game
 * manager's finishCoroutineStarted flag, so no second finish coroutine starts while it is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls trigger
/// </summary>
public class FinishMissionCollider : MonoBehaviour
{

    [HideInInspector]
    public TGGameManager gameManager;
    //parameters
    [HideInInspector]
    public bool airport;
    //fields

    private bool sentMissionCompleteMessage;

    private TGDestroyAircraft destroyAircraft;
    private int aircraftLayer;

    /// <summary>
    /// Frame counter that limits the LookAt in Update to every 30th frame.
    /// </summary>
    private int skip;

    // Use this for initialization
    void Start()
    {
        if (airport)
        {
            if (GetComponent<Renderer>() != null)
                GetComponent<Renderer>().enabled = false;
        }

        aircraftLayer = LayerMask.NameToLayer("Aircraft");
        gameManager = FindObjectOfType<TGGameManager>();
        destroyAircraft = FindObjectOfType<TGDestroyAircraft>();
        skip = 0;
    }

    void Update()
    {
        //changes to look to the next waypoint
        if (!airport)
        {
            skip++;
            if (skip % 30 == 0)
            {
                // Needs at least two ring positions because it aims at the second-to-last one;
                // with five entries it looks at index 3.
                if (gameManager.waypointsGenerator.ringsPositions.Count > 1)
                {
                    this.transform.LookAt(gameManager.waypointsGenerator.ringsPositions[gameManager.waypointsGenerator.ringsPositions.Count - 2].position);
                }
                else
                {
                    Debug.LogError("tentou olhar para nao existente!");
                }

                skip = 0;
            }
        }
    }

    private IEnumerator finishAfterSomeTime()
    {
        // Set before the wait, so the mission already counts as finished during the 15 seconds
        // before FinishMission runs.
        gameManager.airplaneFinishedTheMission = true;

        if (!sentMissionCompleteMessage)
        {
            sentMissionCompleteMessage = true;

            HUDATC hudAtc = FindObjectOfType<HUDATC>();

            if (hudAtc != null)
            {
                hudAtc.setDialogMissionComplete(1000, "Congratulations!", "Mission completed");
            }
        }

        yield return new WaitForSeconds(15);
        gameManager.FinishMission(true);
        StopAllCoroutines();
    }

    private IEnumerator ChangeCity()
    {
        yield return new WaitForSeconds(1f);
        gameManager.FinishMission(true);
    }

    void OnTriggerStay(Collider other)
    {
        // Nothing happens while the aircraft is destroyed; OnTriggerStay fires every physics step,
        // so the shared flag is what keeps the coroutines from starting again.
        if (!destroyAircraft.isDestroyed)
        {
            if (airport)
            {

                if (gameManager.CanFinishMission() && other.gameObject.layer == aircraftLayer)
                {
                    //activate the mission complete dialog

                    if (!gameManager.finishCoroutineStarted)
                    {
                        gameManager.finishCoroutineStarted = true;
                        StartCoroutine(finishAfterSomeTime());
                    }

                }
            }
            else
            {
                if (other.gameObject.layer == aircraftLayer && !gameManager.finishCoroutineStarted)
                {
                    // Resets the minimap timer as soon as the aircraft is detected, ahead of the
                    // one-second delay.
                    FindObjectOfType<HUDInfoMinimap>().ResetTime();

                    gameManager.finishCoroutineStarted = true;
                    StartCoroutine(ChangeCity());
                }
            }
        }
    }
}
