/*
 * Holds a stage element's scene references and can switch off its listed colliders. It forwards
 * stage events to the player truck, found through the GameManager on the main camera: spawning the
 * basket advances the truck to its next point, and passing the goal shows its celebration.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageElementManager : MonoBehaviour
{


    public GameObject Basket;
    public GameObject PlayerPositionObject;
    public GameObject CameraPositionObject;

    public GameObject BasketPlacement;

    public List<Collider> colliderListToDisable;
    public GameObject GoalPassObject;

    public void DisableColliders()
    {
        for (int i = 0; i < colliderListToDisable.Count; i++)
        {
            colliderListToDisable[i].enabled = false;
        }
    }

    public void SpawnBasketForThisElement()
    {
        Camera.main.gameObject.GetComponent<GameManager>().PlayerTruck.GetComponent<TruckManager>().MoveToNextPoint();
    }
    public void GoalPassedAnimations()
    {
        Camera.main.gameObject.GetComponent<GameManager>().PlayerTruck.GetComponent<TruckManager>().GoalSecured();
    }
}
