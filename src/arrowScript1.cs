/*
 * Lets player one aim and power a launcher with the first InControl device or the W, A, S and D
 * keys. While the on flag is set, Update turns the arrow within fixed limits and keeps power
 * between 5 and 35. It drives the gear, piston, steam and sounds, and broadcasts LaunchGuide with
 * the current power every 0.2 seconds. Fire broadcasts LaunchSumo and freezes input until NewRound
 * or TurnOn sets on again; Start re-reads the controller whenever a device is attached, and
 * OnDestroy removes that hook.
 */
using UnityEngine;
using System.Collections;
using InControl;

[System.Serializable]
public class arrowScript1 : MonoBehaviour
{
    public float power;
    public int rotationRate;
    public int powerRate;
    private float guideCount;
    public float defaultRot;
    public Transform gear;
    public Animation piston;
    public ParticleEmitter[] steam;
    /// <summary>
    /// Gates all input handling and guide broadcasts; Start and Fire clear it, while NewRound and
    /// TurnOn set it.
    /// </summary>
    private bool on;

    public AudioSource gearSound;
    public AudioSource steamSound;
    /// <summary>
    /// Edge flags, so sounds and steam start once when input begins rather than restarting every
    /// frame.
    /// </summary>
    private bool gearTurning;
    private bool steaming;

    // Controller
    public InputDevice player;
    /// <summary>
    /// Kept in a field so OnDestroy can remove the same delegate instance that Start added; the
    /// lambda ignores its device argument.
    /// </summary>
    System.Action<InputDevice> deviceAttached;

    // Init  
    public arrowScript1 ()
    {
        // NewRound overwrites power during Start, and inspector-serialized values replace these
        // defaults after construction.
        power = 8.0f;
        rotationRate = 23;
        powerRate = 3;
    }

    public virtual void Start ()
    {
        // Get controller
        var devices = InputManager.Devices;
        if (devices.Count > 0) {
            player = devices [0];
        }
        deviceAttached = device => StartCoroutine (UpdateDeviceP1 ());
        InputManager.OnDeviceAttached += deviceAttached;


        // Stores the quaternion z component, not an angle; NewRound jitters around it, and the
        // limits in Update compare the same component.
        defaultRot = transform.localRotation.z;
        NewRound ();
        // NewRound places the arrow and starts the piston but also sets on, so it is cleared here
        // and input waits for TurnOn.
        on = false;
    }

    public virtual void Update ()
    {

        // Left Stick Rotation
        if (((player != null && player.DPadRight.IsPressed) || Input.GetKey (KeyCode.D)) && transform.rotation.z > -0.7f && on) {
            transform.Rotate (rotationRate * Vector3.back * Time.deltaTime);
            
            if (transform.rotation.z < -0.7f) {
                Quaternion re = transform.rotation;
                re.z = -0.7f;
                transform.rotation = re;
            } else
                gear.Rotate (-100 * Vector3.back * Time.deltaTime);
            if (gearTurning == false) {
                gearSound.Play ();
                gearTurning = true;
            }
        } else if (((player != null && player.DPadLeft.IsPressed) || Input.GetKey (KeyCode.A)) && transform.rotation.z < -0.1f && on) {
            transform.Rotate (rotationRate * Vector3.forward * Time.deltaTime);
            
            if (transform.rotation.z > -0.1f) {
                Quaternion re = transform.rotation;
                re.z = -0.1f;
                transform.rotation = re;
            } else
                gear.Rotate (-100 * Vector3.forward * Time.deltaTime);
            if (gearTurning == false) {
                gearSound.Play ();
                gearTurning = true;
            }
        } else if (player != null && player.LeftStickX.Value > 0.4f && transform.rotation.z > -0.7f && on) {
            transform.Rotate (rotationRate * Vector3.back * Time.deltaTime * player.LeftStickX.Value);
            
            if (transform.rotation.z < -0.7f) {
                Quaternion re = transform.rotation;
                re.z = -0.7f;
                transform.rotation = re;
            } else
                gear.Rotate (-100 * Vector3.back * Time.deltaTime * player.LeftStickX.Value);
            if (gearTurning == false) {
                gearSound.Play ();
                gearTurning = true;
            }
        } else if (player != null && player.LeftStickX.Value < -0.4f && transform.rotation.z < -0.1f && on) {
            // The stick value is negative here, so turning about Vector3.back with it actually
            // turns forward, toward the -0.1 limit.
            transform.Rotate (rotationRate * Vector3.back * Time.deltaTime * player.LeftStickX.Value);
            
            if (transform.rotation.z > -0.1f) {
                Quaternion re = transform.rotation;
                re.z = -0.1f;
                transform.rotation = re;
            } else
                gear.Rotate (-100 * Vector3.back * Time.deltaTime * player.LeftStickX.Value);
            if (gearTurning == false) {
                gearSound.Play ();
                gearTurning = true;
            }
        } else {
            gearTurning = false;
            gearSound.Stop ();
        }



        // Power
        if (((player != null && player.DPadDown.IsPressed) || Input.GetKey (KeyCode.S)) && on) {
            power -= powerRate * Time.deltaTime;
            if (power < 5)
                power = 5;
            piston ["piston"].speed = power / 5;
            if (steaming == false) {
                foreach (ParticleEmitter a in steam)
                    a.emit = true;
                steamSound.Play ();
                steaming = true;
            }
        } else if (((player != null && player.DPadUp.IsPressed) || Input.GetKey (KeyCode.W)) && on) {
            power += powerRate * Time.deltaTime;
            if (power > 35)
                power = 35;
            piston ["piston"].speed = power / 5;
            if (steaming == false) {
                foreach (ParticleEmitter a in steam)
                    a.emit = true;
                steamSound.Play ();
                steaming = true;
            }
        } else if (player != null && player.LeftStickY.Value < -0.4f && on) {
            // The negative stick value is added, so holding -0.5 for one second lowers power by
            // 1.5.
            power += powerRate*Time.deltaTime * player.LeftStickY.Value;
            if (power < 5)
                    power = 5;
                piston ["piston"].speed = power / 5;
            if (steaming == false) {
                foreach (ParticleEmitter a in steam)
                    a.emit = true;
                steamSound.Play ();
                steaming = true;
            }
        } else if (player != null && player.LeftStickY.Value > 0.4f && on) {
            power += powerRate*Time.deltaTime * player.LeftStickY.Value;
            if (power > 35)
                    power = 35;
                piston ["piston"].speed = power / 5;
            if (steaming == false) {
                foreach (ParticleEmitter a in steam)
                    a.emit = true;
                steamSound.Play ();
                steaming = true;
            }
        } else {
            foreach (ParticleEmitter b in steam)
                b.emit = false;
            steamSound.Stop ();
            steaming = false;
        }
        if (on) {
            guideCount += 1.0f * Time.deltaTime;
            if (guideCount >= .2f) {
                gameObject.BroadcastMessage ("LaunchGuide", power);
                guideCount = 0;
            }
        }
    }

    public virtual void Fire ()
    {
        // Sends the final power to this object and its children, then stops input, the piston, the
        // guide cubes and both sounds until the next round.
        gameObject.BroadcastMessage ("LaunchSumo", power);
        on = false;
        StartCoroutine (StopThePiston ());
        ShrinkCubes ();
        steamSound.Stop ();
        steaming = false;
        gearTurning = false;
        gearSound.Stop ();
    }

    public virtual void NewRound ()
    {
        // A tilt of up to 0.08 in quaternion z around the rest value and a starting power from 7
        // to 9 vary each round; the piston speed then lies between 1.4 and 1.8.
        var tempPlace = Random.Range (-0.08f, 0.08f) + defaultRot;
        Quaternion rota = transform.localRotation;
        rota.z = tempPlace;
        transform.localRotation = rota;
        power = Random.Range (7.0f, 9.0f);
        on = true;
        piston ["piston"].speed = power / 5;
            piston.Play ();
    }
    
    public virtual IEnumerator StopThePiston ()
    {
        // Waits until the end of the frame between Rewind and Stop, so the rewound first frame can
        // be applied before playback halts.
        piston.Rewind ();
        yield return new WaitForEndOfFrame ();
        piston.Stop ();
    }

    public virtual void ShrinkCubes ()
    {
        // The tag search covers the whole scene, so guide cubes of both launchers receive Shrink,
        // not only this object's children.
        foreach (GameObject guides in GameObject.FindGameObjectsWithTag("guideCube"))
                guides.BroadcastMessage ("Shrink");
    }

    public virtual void TurnOn ()
    {
        on = true;
    }

    // Update the input device when a new device is attached.
    public virtual IEnumerator UpdateDeviceP1 ()
    {
        // Wait until next frame so that a newly attached device
        // appears in InputManager.Devices
        yield return null;
        // Always takes device 0, so attaching a second controller leaves player one on the first.
        var devices = InputManager.Devices;
        if (devices.Count > 0) {
            player = devices [0];
        }
    }

    public virtual void OnDestroy ()
    {
        // Without this, the static event would keep starting coroutines on this destroyed
        // behaviour whenever a device is attached.
        InputManager.OnDeviceAttached -= deviceAttached;
    }
}
