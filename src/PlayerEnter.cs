/*
 * Handles the spline-driven vehicle's triggers. Warning zones show a slowdown message for five
 * seconds, and stopping in a "Pick" zone offers the pick button. Stopping in a "Respawn" zone
 * completes the level. Leaving either zone ends the game when the number of hidden warnings
 * differs from the number of stops.
 */
using UnityEngine;
using FluffyUnderware.Curvy.Controllers;

public class PlayerEnter : MonoBehaviour {
    public SplineController sc;
    private int count;
    
        private void OnTriggerEnter(Collider other)
        {
            if (other.tag == "PickUp")
            {
                GameManager.Instance.slowDownText.SetActive(true);
                Invoke("Disable", 5f);
            }
            if (other.tag == "water")
            {
                GameManager.Instance.slowDownText1.SetActive(true);
                Invoke("Disable", 5f);
            }
        }
        void Disable()
    {
        // Each hide adds one to count, which is later compared with levelIntro.
        count++;
        GameManager.Instance.slowDownText.SetActive(false);
        GameManager.Instance.slowDownText1.SetActive(false);
    }
        
        private void OnTriggerStay(Collider other)
        {
            // A speed at or below 0.01 counts as stopped, and pickActive keeps this stay callback
            // from firing again while the vehicle remains in the zone.
            if (other.tag == "Pick" && sc.Speed <= 0.01 && !GameManager.Instance.pickActive)
            {
                GameManager.Instance.pickButton.SetActive(true);
                GameManager.Instance.pickActive = true;
                GameManager.Instance.levelIntro++;
            }
		if (other.tag == "Respawn" && sc.Speed <= 0.01 && !GameManager.Instance.pickActive) {
			GameManager.Instance.levelIntro++;
                GameManager.Instance.pickActive = true;
                GameManager.Instance.LevelComplete();
            }
        }
        private void OnTriggerExit(Collider other)
        {
            if (other.tag == "Pick")
            {
                GameManager.Instance.pickButton.SetActive(false);
                GameManager.Instance.pickActive = false;
                // Leaving is allowed only when the warnings hidden so far equal the stops made;
                // for example, stopping once with no warning gives count 0 against levelIntro 1,
                // which means game over.
                if (count != GameManager.Instance.levelIntro)
                {
                    GameManager.Instance.GameOver();
                }
            }
            if (other.tag == "Respawn" && count != GameManager.Instance.levelIntro)
            {
                GameManager.Instance.GameOver();
            }
        }
    
}
