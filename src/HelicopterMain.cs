/*
 * Runs a rescue helicopter that appears after a random countdown and then either flies past or
 * lands near a signal flare. Update counts Timer down, then places the body off to one side of the
 * main camera and starts the flight. While no SignalFlash has been found, it flies forward for
 * 1400 units of animator motion, hides again, resets the timer and reports an achievement. Once a
 * flare position is known, the GoToPlayer coroutine turns to the flare, flies there, moves over
 * the nearest ice floor, turns side-on to the player, sinks and enables the end collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HelicopterMain : MonoBehaviour {

    public GameObject[] _Wints;
    public GameObject _Body;
    public Vector3 _StartPosition;

    private Vector3 _EndPoint;
    public bool _GoToEndPoint;
    public Quaternion _PrevRot;
    public Animator _Animator;

    private bool _Start;
    public Vector3 _Velocity = Vector3.zero;
    public Vector3 _VelocityTarget = Vector3.zero;
    public BoxCollider _EndTrigger;
    private int _MissedPasses;
    private int CallCount = 2;
    void Start () {
        // Countdown in seconds: the integer Random.Range excludes its upper bound, so this gives
        // 4320 to 5999, about 72 to 100 minutes.
        Timer = Random.Range(4320, 6000);
        _Body.SetActive(false);
        ppos = transform.position;
        _StartPosition = transform.position;
        // The end collider stays off until the landing at the end of GoToPlayer.
        _EndTrigger.enabled = false;
    }

    private Vector3 ppos;
    private bool _RocketPosIsFinded;
    /// <summary>
    /// Searches each frame of a pass until a SignalFlash exists, then keeps that first position for
    /// good.
    /// </summary>
    private void FindRocket()
    {
        if (!_RocketPosIsFinded)
        {
            SignalFlash sig = FindObjectOfType<SignalFlash>();
            if (sig != null)
            {
                _FindedRocketPos = sig.transform.position;
                _RocketPosIsFinded = true;
            }
        }
    }
    /// <summary>
    /// Update treats Vector3.zero as meaning no flare has been found yet.
    /// </summary>
    public Vector3 _FindedRocketPos = Vector3.zero;
    public float Timer = 1;
    private float FreeFlyDist;
    void Update () {
        Timer -= Time.deltaTime;
        if (Timer < 0)
        {
            if (!_GoToEndPoint)
            {
                _GoToEndPoint = true;
                // The helicopter is moved only while hidden, so one already in view keeps its
                // place.
                if (!_Body.activeSelf)
                {
                    Vector3 pos = Camera.main.transform.position;
                    transform.position = new Vector3(pos.x, _StartPosition.y, pos.z);
                    transform.rotation = Quaternion.Euler(0,Random.Range(0,360),0);
                    // After a random yaw, moving 700 back and 700 to the right at the start height
                    // leaves it about 990 units from the camera, flying past it.
                    transform.position -= transform.forward * 700;
                    transform.position += transform.right * 700;
                    _Body.SetActive(true);
                }
            }
        }

        if (_GoToEndPoint)
        {
            FindRocket();
            if (_FindedRocketPos == Vector3.zero)
            {
                _Animator.SetFloat("Forward", 2);
                // The distance counts only the root motion the animator reports, so the pass ends
                // after 1400 units of it.
                FreeFlyDist += _Animator.deltaPosition.magnitude;
                if (FreeFlyDist > 1400)
                {
                    _GoToEndPoint = false;
                    _Body.SetActive(false);
                    Timer = Random.Range(4320, 6000);
                    FreeFlyDist = 0;
                    _Animator.Play("Idle");
                    // _MissedPasses counts flyovers without a flare: the first reports
                    // ACHIEVEMENT_5 and any later one reports ACHIEVEMENT_6.
                    if (_MissedPasses > 0)
                        FindObjectOfType<SteamController>().AchievementManager("ACHIEVEMENT_6");
                    else
                        FindObjectOfType<SteamController>().AchievementManager("ACHIEVEMENT_5");
                    _MissedPasses++;
                }
            }
            else
            {
                // The handle is kept and not cleared, so the landing sequence starts only once.
                if (_gotoplayer == null)
                    _gotoplayer = StartCoroutine(GoToPlayer());

                transform.rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z);
                _PrevRot = transform.rotation;

            }
        }

    }
    Coroutine _gotoplayer;

    IEnumerator GoToPlayer()
    {
        _Animator.SetFloat("Forward", 0);
        Vector3 dir = _FindedRocketPos - transform.position;
        Quaternion newrot = Quaternion.identity;
        newrot.SetLookRotation(dir);
        float NewY = this.transform.eulerAngles.y;
            // Yaw turns at 15 degrees per second. MoveTowards lands exactly on the target, which
            // lets the exact comparison end the loop.
            while (NewY != newrot.eulerAngles.y)
            {
                NewY = Mathf.MoveTowards(NewY, newrot.eulerAngles.y, Time.deltaTime * 15);
                transform.rotation = Quaternion.Euler(transform.eulerAngles.x, NewY, transform.eulerAngles.z);

                yield return null;
            }

        // This is the horizontal distance less 100, so the helicopter stops about 100 units short
        // of the flare, measured again by root motion.
        float dist = Vector3.Distance(transform.position, new Vector3(_FindedRocketPos.x, transform.position.y, _FindedRocketPos.z));
        dist -= 100;
        while(dist>0)
        {
            dist -=_Animator.deltaPosition.magnitude;
            _Animator.SetFloat("Forward", 2);
            yield return null;
        }
        _Animator.SetFloat("Forward", 0);
        // Waits for the animator to return to Idle before the ice floor is chosen.
        yield return new WaitUntil(() =>_Animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
            GameObject[] icesTemp= GameObject.FindGameObjectsWithTag("BigIceFloor");
            List<GameObject> ices = new List<GameObject>();
            for (int i = 0; i < icesTemp.Length;i++)
            {
                // Floors whose root object is named StatikZone are skipped. At least one other
                // BigIceFloor must exist, because ices[0] is read.
                if (icesTemp[i].transform.root.name.CompareTo("StatikZone")!=0)
                {
                    ices.Add(icesTemp[i]);
                }
            }
            GameObject target_ice = ices[0];
            float DistanceToTargetIce= Vector3.Distance(transform.position, target_ice.transform.position);
            foreach (GameObject i in ices)
            {
                float distance = Vector3.Distance(transform.position, i.transform.position);
                if (distance < DistanceToTargetIce)
                {
                    DistanceToTargetIce = distance;
                    target_ice = i;
                }
            }
            // The target keeps the current height, so the move over the ice is horizontal.
            Vector3 target_ice_pos = new Vector3(target_ice.transform.position.x, transform.position.y, target_ice.transform.position.z);
            dir = target_ice_pos - transform.position;
            dir = dir.normalized;
            newrot.SetLookRotation(dir);
            NewY = this.transform.eulerAngles.y;
            float PRlerp = 0;
            Vector3 TempPos = transform.position;
            float TempRot = transform.eulerAngles.y;
            while (PRlerp != 1)
            {
                // Progress grows by 5 divided by the distance each second, about 5 units per
                // second, so 200 units takes 40 seconds. Clamping at 1 ends the loop. Yaw lerps
                // with half the progress, so it reaches only the midpoint between the start yaw
                // and the target yaw.
                PRlerp += Time.deltaTime * 5 / DistanceToTargetIce;
                if (PRlerp > 1)
                    PRlerp = 1;
                transform.position = Vector3.Lerp(TempPos, target_ice_pos, PRlerp);
                NewY = Mathf.Lerp(TempRot, newrot.eulerAngles.y,PRlerp/2);
                transform.rotation = Quaternion.Euler(transform.eulerAngles.x, NewY, transform.eulerAngles.z);
                yield return null;
            }
       
        Vector3 PlayerPos = FindObjectOfType<Player>().transform.position;
        dir = new Vector3(PlayerPos.x, transform.position.y, PlayerPos.z) - transform.position;
        dir = dir.normalized;
        newrot.SetLookRotation(dir);


        // Aims 90 degrees off the direction to the player so the helicopter turns side-on at 15
        // degrees per second. The value can exceed 360, and MoveTowards heads straight for it.
        float ang = newrot.eulerAngles.y+90;
        NewY = this.transform.eulerAngles.y;
        while (NewY != ang)
        {
            NewY = Mathf.MoveTowards(NewY, ang, Time.deltaTime * 15);
            transform.rotation = Quaternion.Euler(transform.eulerAngles.x, NewY, transform.eulerAngles.z);
           
            yield return null;
        }

        // TempY is the height still to sink, lowered by the animator's downward motion each frame;
        // the loop ends when the helicopter has sunk 20.
        float TempY = 20;
        _Animator.SetBool("Down", true);
        while (TempY > 0)
        {
            TempY += _Animator.deltaPosition.y;
            yield return null;
        }

        // After sinking, the Down flag is cleared and the box collider is enabled.
        _Animator.SetBool("Down", false);
         _EndTrigger.enabled = true;
        yield return null;
    }

}
