/*
 * Handles the player car's trigger and crash events. Track pieces retarget the ground, side
 * objects are hidden, power-ups are removed, and a drop zone ends the game. Hitting a Traffic car
 * swaps that car for a wreck and runs the first-person game-over. References are cached in Start.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TriggerController : MonoBehaviour
{
    PlayerController playerController;
    RCC_CarControllerV3 rcc;
    RCC_Camera mainCamera;
    bool isDestroyed;
    TrafficSpawner spawner;
    /// <summary>
    /// Shake settings passed to ShakeOnce as magnitude, roughness, fade-in and fade-out, followed
    /// by the position and rotation influences.
    /// </summary>
    [SerializeField] private float magn = 1;

    [SerializeField] private float rough = 1;

    [SerializeField] private float fadeIn = 0.1f;

    [SerializeField] private float fadeOut = 2;
    [SerializeField] private Vector3 posInf = new Vector3(0.25f, 0.25f, 0.25f);
    [SerializeField] private Vector3 rotInf = new Vector3(1, 1, 1);
    private void Start()
    {
        playerController = GetComponent<PlayerController>();
        rcc = GetComponent<RCC_CarControllerV3>();
        mainCamera = FindObjectOfType<RCC_Camera>();
        spawner = FindObjectOfType<TrafficSpawner>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Track"))
        {
            // The track piece's name must be an integer, or Int32.Parse throws.
            TrackManager.instance.ReTargetGrounds(Int32.Parse(other.gameObject.name));
        }
        if (other.gameObject.CompareTag("SideObject"))
        {
            other.gameObject.SetActive(false);
        }

        if (other.gameObject.CompareTag("PowerUps"))
        {
            Destroy(other.gameObject);
        }

        if(other.gameObject.CompareTag("TracDrop")){
            GetComponent<Rigidbody>().isKinematic=true;
            GameManager.instance.GameOver();
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        // The crash runs once; a later contact finds the chassis gone and the points already counted.
        if (collision.gameObject.CompareTag("Traffic") && !isDestroyed)
        {
            isDestroyed = true;
            GetHit(collision);
            FirstPersonGameEnding();
        }
    }
    private void GetHit(Collision collision)
    {

        collision.gameObject.SetActive(false);
        // The car is hidden before the wreck is built at its position. The direction argument is
        // the first contact point run through the player's InverseTransformDirection.
        spawner.DestroySpecifCar(collision.gameObject.name, GetComponent<Rigidbody>().velocity, transform.InverseTransformDirection(collision.contacts[0].point), collision.transform.position);

    }

    //First Person perspective on Game Over Funciton
    public void FirstPersonGameEnding()
    {
        GameManager.instance.fpsEnding.SetActive(true);
        EZCameraShake.CameraShakeInstance shakeInstance = EZCameraShake.CameraShaker.Instance.ShakeOnce(magn, rough, fadeIn, fadeOut);
        shakeInstance.PositionInfluence = posInf;
        shakeInstance.RotationInfluence = rotInf;
        DisableGameObjectsOnGameOver();
        GetComponent<Rigidbody>().isKinematic = true;
        // Setting this flag ends TrafficSpawner's coin, scenery and power-up loops after their
        // current wait.
        GameManager.instance.isGameOver = true;

        GameManager.instance.GameOver();
    }

    void DoSolowMotion()
    {
        Time.timeScale = 0.3f;
        // Scales the physics step with the slowed clock: 0.3 × 0.02 gives a fixed step of 0.006.
        Time.fixedDeltaTime = Time.timeScale * 0.02f;
    }

    void DisableGameObjectsOnGameOver()
    {
        // The controller is disabled first because Destroy only takes effect at the end of the
        // frame.
        rcc.canControl = false;
        rcc.enabled = false;
        GetComponent<PlayerController>().enabled = false;
        Destroy(rcc);

        // Wheel colliders are gathered before the chassis goes. The car must have an RCC_Chassis
        // child for the Destroy below.
        WheelCollider[] wheelColliders = gameObject.GetComponentsInChildren<WheelCollider>();

        RCC_Chassis chassis = gameObject.GetComponentInChildren<RCC_Chassis>();

        AudioSource[] audios = GetComponentsInChildren<AudioSource>();

        foreach (AudioSource item in audios)
        {
            item.mute = true;
        }
        Destroy(chassis.gameObject);
        for (int i = 0; i < wheelColliders.Length; i++)
        {
            Destroy(wheelColliders[i].gameObject);
        }
    }

    //Enf of this game over function

}
