using UnityEngine;

/*
 * Derivation of discrete spring implementation:
 *
 * In general, discrete Spring is where we have the following equations to calculate the new discrete position and velocity:
 * x [t+1] = x[t] + v[t+1] * dt 
 * v [t+1] = v[t] + accel * dt
 *
 * Where:
 * x[t] and v[t] is the current position and velocity
 * v[t+1] is the velocity at the next frame
 *
 * *** Which equation is chosen for v[t+1], depends on Symplectic - Euler or Symplectic-Verlet which is arbitrary ***
 *
 * accel is an equation for the spring's acceleration equation.  People's signs and terminology differ here.  Our version of this is:
 * accel = -omega * omega * x - 2*damping*omega*v
 * omega is the angular frequency, which is a positive number equal to 2 * pi / period
 * The damping ratio is a non-negative number:
 *    when it's equal to 1, we have a critically-damped path, which is the shortest damped path back down to the 0 position
 *    when it's less than 1, we have underdamped, which will oscillate around 0
 *    when it's more than 1, we have an overdamped path, which is a longer damped path back down to zero.  0 has no damping, which is simple harmonic motion
 */

// to convert from legacy spring, frequency is simply from legacy springSpeed, damping is equal to springSpeed.  DefaultSpringSpeed of 10f is a good number here

public class Spring
{
    // use this to set the target equilibrium position of the spring
    public Vector3 springPos;
    /// <summary>
    /// Must be assigned before UpdateSpring(bool) is called.
    /// </summary>
    public Rigidbody body;
    private Vector3 currentVelocity;

    // set this higher to make more stiff returning motion.  10f is a good number
    // this is used to set the angularFrequency argument of the CalcDampedSimpleHarmonicMotion function
    public float AngularFrequency = 10f;

    // Set this location damping at 1 to prevent overshoot and make the spring motion approach the target position as smoothly as possible
    // Set this lower to add some bounce to the spring, but possibly overshoot the target position
    // 0 will be an endless oscillation that never slows down.  2 will be a lot of damping which looks like an underwater movement. Use lower numbers like 1.
    // this is used to set the dampingRatio argument of the CalcDampedSimpleHarmonicMotion function
    public float DampingRatio = 1f;


    /// <summary>
    /// The stored velocity is overwritten by the next UpdateSpring(bool), which starts from
    /// body.velocity, not from this value.
    /// </summary>
    public void SetVelocity(Vector3 v)
    {
        currentVelocity = v;
    }

    public Vector3 GetVelocity()
    {
        return currentVelocity;
    }

    /// <summary>
    /// Advances one frame from the body's current state. The computed position is thrown away, so
    /// the body moves only through the velocity written back here. With applyVelocity false, the
    /// stored velocity still updates but the body is left alone.
    /// </summary>
    public void UpdateSpring(bool applyVelocity = true)
    {
        Vector3 unusedPos;
        UpdateSpring(body.position, body.velocity, out unusedPos, out currentVelocity);
        if (applyVelocity)
            body.velocity = currentVelocity;
    }

    // calculates the new pos and vel for the spring based on the position and velocity you pass in
    public void UpdateSpring(Vector3 pos, Vector3 velocity, out Vector3 newPos, out Vector3 newVelocity)
    {
        // Each axis is solved on its own with the same frequency and damping, so springPos can
        // pull each component toward a different target.
        CalcDampedSimpleHarmonicMotion(pos.x, velocity.x, springPos.x, Time.deltaTime, AngularFrequency, DampingRatio, out newPos.x, out newVelocity.x);
        CalcDampedSimpleHarmonicMotion(pos.y, velocity.y, springPos.y, Time.deltaTime, AngularFrequency, DampingRatio, out newPos.y, out newVelocity.y);
        CalcDampedSimpleHarmonicMotion(pos.z, velocity.z, springPos.z, Time.deltaTime, AngularFrequency, DampingRatio, out newPos.z, out newVelocity.z);
    }

    #region Defunct and Legacy methods: replaced with CalcDampedSimpleHarmonicMotion()

    /// <summary>
    /// xFactor = dt * 3.75 / timeToReach90Percent, e.g. 0.02 * 3.75 / 0.5 = 0.15. At 1 or more the
    /// step would overshoot, so it snaps to the target with zero velocity. A zero time with
    /// positive dt gives infinity and also snaps.
    /// </summary>
    public static void CalcSpring(float currentPos, float targetPos, float currentVel, float timeToReach90Percent, float dt, out float newPos, out float newVel)
    {
        float xFactor = (dt * 3.75f) / (timeToReach90Percent);
        if (xFactor >= 1)
        {
            newPos = targetPos;
            newVel = 0f;
            return;
        }

        float backwardsForce = targetPos - currentPos;
        float downwardsForce = backwardsForce - 2 * currentVel;

        // Position advances with the old velocity before the velocity is updated.
        newPos = currentPos + currentVel * xFactor;
        newVel = currentVel + downwardsForce * xFactor;
    }

    // default damping is 0
    // this is Legacy Spring
    public static float CalcSpring(float offsetFromTarget, float currentVelocity, float dt, float springFrequency, float damping)
    {
        float f = springFrequency;
        // Acceleration is -f*f*offset - 2*f*v. Damping is added as a flat dt term, not scaled by
        // velocity. Example: f 10, offset 1, v 0, dt 0.02 gives a = -100 and new velocity -2.
        float a = (-f * f) * offsetFromTarget - 2 * f * currentVelocity;
        float newVelocity = currentVelocity + a * dt + damping * dt;

        return newVelocity;
    }

    // default local frequency of 9f
    public static float CalcSpring(float offsetFromTarget, float currentVelocity, float dt)
    {
        const float damping = 0f;
        // Frequency rises with distance once |offset| passes 27, e.g. an offset of 60 gives 20.
        float localFrequency = Mathf.Max(Mathf.Abs(offsetFromTarget / 3f), 9f);
        return CalcSpring(offsetFromTarget, currentVelocity, dt, localFrequency, damping);
    }

#endregion

    #region Updated methods

    /// <summary>
    /// Proper 1D spring - calculate a new springy position and velocity
    /// </summary>
    /// <param name="currentPos">Current position variable you want to change over time</param>
    /// <param name="currentVel">Current velocity variable you want to change over time</param>
    /// <param name="equilibriumPos">Spring equilibrium position - The position it returns to with the new position and velocity</param>
    /// <param name="deltaTime">DeltaTime or time that passed since the last update by Time.SmoothDeltaTime or otherwise</param>
    /// <param name="angularFrequency">Angular Frequency - How much force per staying at the distance of the locationAtTarget from the target. Higher is more stiff. 10f is a good default that offers roughly Legacy Spring Speed of 10f</param>
    /// <param name="dampingRatio">Damping Ratio - 1 for no oscillations finishing with the minimum effort.  0 for neverending oscillations.  2 for heavily dampened (underwater) oscillation.</param>
    /// <param name="pPos">New position that has moved toward the location by how much these current inputs allow per time passed</param>
    /// <param name="pVel">New velocity that has moved per time passed per spring settings.  Usefully applied back in the next update call or to a Physics.velocity</param>
    public static void CalcDampedSimpleHarmonicMotion(float currentPos, float currentVel, float equilibriumPos, float deltaTime, float angularFrequency, float dampingRatio, out float pPos, out float pVel)
    {
        // first the Angular Frequency - this controls how much force we get for a locationAtTarget
        // angularFrequency can't be too small or we will have instability and will break
        // if the new value for something is basically the same as the last, don't do any spring
        if (angularFrequency < 0.0001f)
        {
            pPos = currentPos;
            pVel = currentVel;
            return;
        }

        float baseRate;

        // a damping ratio of less than 0 can break the spring and make it unstable
        if (dampingRatio < 0.0f)
            dampingRatio = 0.0f;

        // the displacement is how far away from the target we are
        var displacement = currentPos - equilibriumPos;

        // get velocity to pass back
        var currVel = currentVel;

        // over-damped - where we get the slowest return to the target location possible
        if (dampingRatio > 1.0001f)
        {
            // there are 2 modes for over-damped springs - positive and negative bias
            // baseRate is a negative force per angular damping and ang. freq
            baseRate = -angularFrequency * dampingRatio;
            // fastRate and slowRate are the two real decay rates, omega * (-zeta ∓ sqrt(zeta^2 - 1)).
            // Example: omega 10, zeta 2 gives rateSpread ≈ 17.32, fastRate ≈ -37.32, slowRate ≈ -2.68. The
            // 1.0001 cutoff keeps rateSpread away from zero, since fastPart divides by it.
            var rateSpread = angularFrequency * Mathf.Sqrt(dampingRatio * dampingRatio - 1.0f);

            // fastRate by how damped we want it vs how quickly we want it to recenter
            var fastRate = baseRate - rateSpread;
            var slowRate = baseRate + rateSpread;

            var fastDecay = Mathf.Exp(fastRate * deltaTime);
            var slowDecay = Mathf.Exp(slowRate * deltaTime);

            // fastPart + slowPart equals displacement, and fastPart*fastRate + slowPart*slowRate equals currVel, so a
            // zero deltaTime returns the inputs unchanged.
            var fastPart = (currVel - displacement * slowRate) / (-2.0f * rateSpread);
            var slowPart = displacement - fastPart;

            pPos = equilibriumPos + fastPart * fastDecay + slowPart * slowDecay;
            pVel = fastPart * fastRate * fastDecay + slowPart * slowRate * slowDecay;
        }
        // critically damped - target a return to center without overshoot but go there as fast as possible
        else if (dampingRatio > 0.9999f)
        {
            // Closed form x(t) = (offset + slope*t) * e^(-omega*t). Example: omega 10, dt 0.1,
            // displacement 1, velocity 0 gives exp ≈ 0.368, newDisplacement ≈ 0.736 and pVel ≈ -3.68. The
            // 0.9999 to 1.0001 band is treated as exactly 1, so neither rateSpread nor dampedFrequency gets
            // divided by near zero.
            var exp = Mathf.Exp(-angularFrequency * deltaTime);
            var slope = currVel + angularFrequency * displacement;
            var offset = displacement;

            var newDisplacement = (slope * deltaTime + offset) * exp;

            pPos = equilibriumPos + newDisplacement;
            pVel = slope * exp - newDisplacement * angularFrequency;
        }
        // under-damped - our recenter will have a bit of oscillation and spin before returning to equilibrium, damping removes energy
        else
        {
            var decayRate = angularFrequency * dampingRatio;
            // dampedFrequency is the oscillation rate omega * sqrt(1 - zeta^2), e.g. omega 10, zeta 0.5
            // gives decayRate 5 and dampedFrequency ≈ 8.66. With zeta 0 there is no decay and the motion is pure
            // cosine and sine.
            var dampedFrequency = angularFrequency * Mathf.Sqrt(1 - dampingRatio * dampingRatio);

            var decay = Mathf.Exp(-decayRate * deltaTime);

            var cos = Mathf.Cos(dampedFrequency * deltaTime);
            var sin = Mathf.Sin(dampedFrequency * deltaTime);

            var cosPart = displacement;
            // Chosen so the velocity at deltaTime 0 equals currVel.
            var sinPart = (currVel + decayRate * displacement) / dampedFrequency;

            pPos = equilibriumPos + decay * (cosPart * cos + sinPart * sin);
            pVel = -decay * ((cosPart * decayRate - sinPart * dampedFrequency) * cos + (cosPart * dampedFrequency + sinPart * decayRate) * sin);
        }
    }

    // this is a 3D version of our pos, vel, and equilibrium positions for 1D movement - it will treat the overall magnitude of the vectors as 1D
    public static void CalcDampedSimpleHarmonicMotion(Vector3 currentPos, Vector3 currentVel, Vector3 equilibriumPos, float deltaTime, float angularFrequency, float dampingRatio, out Vector3 pPos, out Vector3 pVel)
    {
        // first the Angular Frequency - this controls how much force we get for a locationAtTarget
        // angularFrequency can't be too small or we will have instability and will break
        // if the new value for something is basically the same as the last, don't do any spring
        if (angularFrequency < 0.0001f)
        {
            pPos = currentPos;
            pVel = currentVel;
            return;
        }

        // Every coefficient below is a scalar applied to whole vectors, so each component moves
        // exactly as the float overload would move it.
        float baseRate;

        // a damping ratio of less than 0 can break the spring and make it unstable
        if (dampingRatio < 0.0f)
            dampingRatio = 0.0f;

        // the displacement is how far away from the target we are
        var displacement = currentPos - equilibriumPos;

        // get velocity to pass back
        var currVel = currentVel;

        // over-damped - where we get the slowest return to the target location possible
        if (dampingRatio > 1.0001f)
        {
            // there are 2 modes for over-damped springs - positive and negative bias
            // baseRate is a negative force per angular damping and ang. freq
            baseRate = -angularFrequency * dampingRatio;
            var rateSpread = angularFrequency * Mathf.Sqrt(dampingRatio * dampingRatio - 1.0f);

            // fastRate by how damped we want it vs how quickly we want it to recenter
            var fastRate = baseRate - rateSpread;
            var slowRate = baseRate + rateSpread;

            var fastDecay = Mathf.Exp(fastRate * deltaTime);
            var slowDecay = Mathf.Exp(slowRate * deltaTime);

            var fastPart = (currVel - displacement * slowRate) / (-2.0f * rateSpread);
            var slowPart = displacement - fastPart;

            pPos = equilibriumPos + fastPart * fastDecay + slowPart * slowDecay;
            pVel = fastPart * fastRate * fastDecay + slowPart * slowRate * slowDecay;
        }
        // critically damped - target a return to center without overshoot but go there as fast as possible
        else if (dampingRatio > 0.9999f)
        {
            var exp = Mathf.Exp(-angularFrequency * deltaTime);
            var slope = currVel + angularFrequency * displacement;
            var offset = displacement;

            var newDisplacement = (slope * deltaTime + offset) * exp;

            pPos = equilibriumPos + newDisplacement;
            pVel = slope * exp - newDisplacement * angularFrequency;
        }
        // under-damped - our recenter will have a bit of oscillation and spin before returning to equilibrium, damping removes energy
        else
        {
            var decayRate = angularFrequency * dampingRatio;
            var dampedFrequency = angularFrequency * Mathf.Sqrt(1 - dampingRatio * dampingRatio);

            var decay = Mathf.Exp(-decayRate * deltaTime);

            var cos = Mathf.Cos(dampedFrequency * deltaTime);
            var sin = Mathf.Sin(dampedFrequency * deltaTime);

            var cosPart = displacement;
            var sinPart = (currVel + decayRate * displacement) / dampedFrequency;

            pPos = equilibriumPos + decay * (cosPart * cos + sinPart * sin);
            pVel = -decay * ((cosPart * decayRate - sinPart * dampedFrequency) * cos + (cosPart * dampedFrequency + sinPart * decayRate) * sin);
        }
    }
    #endregion
}
