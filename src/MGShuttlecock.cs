/*
 * Flies the shuttlecock along a stepped arc toward a target once its manager calls
 * StartSimulation, and reports the first scoring collider it enters back to that manager. A
 * coroutine moves it each frame and slows the second half of the flight. ResetVars stops any
 * earlier flight first. SetParentManager must run before a trigger fires, since OnTriggerEnter
 * calls the manager. The flight duration and elapsed time can be read through the getters.
 */
using System.Collections;
using UnityEngine;

public class MGShuttlecock : MonoBehaviour
{
    private float target_Distance;
    private float elapse_time;
    private float flightDuration;
    private IEnumerator mSimulateProjectile;

    [SerializeField] private Transform innerShuttle;
    private MGShuttlecockManager _shuttlecockManager;
    /// <summary>
    /// Set by the first reported collider so later overlaps in the same flight are ignored, and
    /// cleared by each StartSimulation.
    /// </summary>
    private bool _BHasTouchedCollider;

    // Use this for initialization
    void Start()
    {
        gameObject.SetActive(false);
    }

    public void SetParentManager(MGShuttlecockManager manager)
    {
        _shuttlecockManager = manager;
    }

    public void StartSimulation(float a_fShotAngle, Transform a_tTarget, float a_fPower)
    {
        gameObject.SetActive(true);
        // Stops the stored coroutine before a new one is stored, so a new shot replaces the old
        // flight instead of running alongside it.
        ResetVars();
        _BHasTouchedCollider = false;
        mSimulateProjectile = SimulateProjectile(a_fShotAngle, a_tTarget, a_fPower);
        StartCoroutine(mSimulateProjectile);
    }

    private IEnumerator SimulateProjectile(float firingAngle, Transform target, float power)
    {
        // With a zero angle the sine below is zero, and the velocity would be a division by zero,
        // so the angle falls back to 45 degrees.
        if (firingAngle == 0f)
        {
            firingAngle = 45f;
        }

        // Calculate the distance to the target
        target_Distance = Vector3.Distance(transform.position, target.position);
        // Calculate the velocity needed to throw the object to the target at specified angle.
        float projectile_Velocity = target_Distance / (Mathf.Sin(2 * firingAngle * Mathf.Deg2Rad) / power);

        // Extract the X  Y componenent of the velocity
        float Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(firingAngle * Mathf.Deg2Rad);
        // With distance 10, angle 45 and power 9.8, sin 90 is 1, so the velocity term is 98 and
        // its square root about 9.9. Vx and Vy are then each about 7, and flightDuration is about
        // 1.43 seconds of simulated time.
        float Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(firingAngle * Mathf.Deg2Rad);

        // Calculate flight time.
        flightDuration = target_Distance / Vx;
        elapse_time = 0;

        // Once half the flight time has passed, slowFactor rises by 0.02 per frame until it
        // reaches the 1.4 cap, which takes 20 frames.
        float slowFactor = 1;
        float maxSlowFactor = 1.4f;
        float slowFactorStep = 0.02f;

        // Points the forward axis at the target, so the local z move below heads toward it and the
        // local y move makes it rise and fall.
        transform.LookAt(target);
        
        while (elapse_time < flightDuration)
        {
            if (elapse_time > (flightDuration / 2f))
            {
                //start decelerating shuttle
                if (slowFactor < maxSlowFactor)
                {
                    slowFactor += slowFactorStep;
                }

                // Dividing by slowFactor slows simulated time and movement by the same amount. The
                // path keeps its shape, but the second half takes longer on screen.
                elapse_time += Time.deltaTime / slowFactor;
                // Vertical speed is Vy minus power times elapsed simulated time, so power acts as
                // gravity. The shuttle climbs until elapse_time reaches Vy/power and then falls.
                transform.Translate(0, (Vy - (power * elapse_time)) * Time.deltaTime / slowFactor, Vx * Time.deltaTime / slowFactor);
            }
            else
            {
                elapse_time += Time.deltaTime;
                transform.Translate(0, (Vy - (power * elapse_time)) * Time.deltaTime, Vx * Time.deltaTime);
            }
            
            if (elapse_time < flightDuration* 0.3)
            {
                // Turns the inner model to face away from the target. The Lerp weight is the time
                // left until the end of the current phase, at 30%, 70% or 100% of flightDuration,
                // and Lerp clamps it to 0..1. For example, with flightDuration 1.43 at elapse_time
                // 0.2, the weight is about 0.23.
                innerShuttle.rotation = Quaternion.Lerp(innerShuttle.rotation, Quaternion.LookRotation(-target.transform.position+transform.position),flightDuration*0.3f-elapse_time);
            }
            else if (elapse_time >flightDuration*0.3 && elapse_time <flightDuration*0.7)
            {
                innerShuttle.rotation = Quaternion.Lerp(innerShuttle.rotation, Quaternion.LookRotation(-target.transform.position+transform.position),flightDuration*0.7f-elapse_time);
            }
            else
            {
                innerShuttle.rotation = Quaternion.Lerp(innerShuttle.rotation, Quaternion.LookRotation(-target.transform.position+transform.position),(flightDuration*1f)-elapse_time);
            }

            // Waits one frame. The loop ends once simulated time reaches flightDuration, unless a
            // trigger has already stopped the coroutine.
            yield return null;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (!_BHasTouchedCollider)
        {
            // Only these collider names end the flight. Any other object the shuttle enters is
            // ignored.
            if (col.gameObject.name == "PlayerMissCollider")
            {
                StopCoroutine(mSimulateProjectile);
                _BHasTouchedCollider = true;
                _shuttlecockManager.ShuttleTouchedCollider(col.gameObject.name);
            }
            else if (col.gameObject.name == "PlayerToHitTarget")
            {
                StopCoroutine(mSimulateProjectile);
                _BHasTouchedCollider = true;
                _shuttlecockManager.ShuttleTouchedCollider(col.gameObject.name);
            }
            else if (col.gameObject.name == "OutCollider")
            {
                StopCoroutine(mSimulateProjectile);
                _BHasTouchedCollider = true;
                _shuttlecockManager.ShuttleTouchedCollider(col.gameObject.name);
            }
            else if (!_shuttlecockManager.IsInvestmentEnabled && !_shuttlecockManager.IsProtectionEnabled && col.gameObject.name == "netCollider")
            {
                // The net stops the shuttle only when the game manager has neither investment nor
                // protection on; otherwise the shuttle passes through it.
                StopCoroutine(mSimulateProjectile);
                _BHasTouchedCollider = true;
                _shuttlecockManager.ShuttleTouchedCollider(col.gameObject.name);
            }
            else if (col.gameObject.name == "PlayerToHitTargetFake")
            {
                StopCoroutine(mSimulateProjectile);
                _BHasTouchedCollider = true;
                _shuttlecockManager.ShuttleTouchedCollider(col.gameObject.name);
            }
        }
    }

    private void ResetVars()
    {
        // Null before the first shot, so the stop is skipped then.
        if (mSimulateProjectile != null)
        {
            StopCoroutine(mSimulateProjectile);
            mSimulateProjectile = null;
        }

        target_Distance = 0.0f;
        elapse_time = 0.0f;
        flightDuration = 0.0f;
    }

    /// <summary>
    /// Both getters return values of the current or last flight, and are zero before the first shot
    /// and right after a reset.
    /// </summary>
    public float GetFlightDuration()
    {
        return flightDuration;
    }

    public float GetElapsedTime()
    {
        return elapse_time;
    }
}
