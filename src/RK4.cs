/*
 * Steps a one-dimensional position and velocity under a constant acceleration using the
 * fourth-order Runge-Kutta method. evaluate samples the derivative at a trial state and integrate
 * combines four samples.
 */
using UnityEngine;

public class RK4
{

    public float acceleration;

    class Derivative {
        public float dx;
        public float dv;
    }

    public class State
    {
        public float x;
        public float v;
    }

    /// <summary>
    /// The t argument is not read, since acceleration does not depend on time or state.
    /// </summary>
    Derivative evaluate(State initial, float t, float dt, Derivative d)
    {
        State state = new State();
        state.x = initial.x + d.dx * dt;
        state.v = initial.v + d.dv * dt;

        Derivative output = new Derivative();
        output.dx = state.v;
        output.dv = acceleration;

        return output;
    }

    public State integrate(State state, float t, float dt)
    {
        Derivative a, b, c, d;
        // Sampled at the start, twice at the midpoint and once at the end. Midpoint samples
        // advance from the previous estimate.
        a = evaluate(state, t, 0.0f, new Derivative());
        b = evaluate(state, t, dt * 0.5f, a);
        c = evaluate(state, t, dt * 0.5f, b);
        d = evaluate(state, t, dt, c);

        float dxdt = 1.0f / 6.0f * (a.dx + 2.0f * (b.dx + c.dx) + d.dx);
        float dvdt = 1.0f / 6.0f * (a.dv + 2.0f * (b.dv + c.dv) + d.dv);

        // With constant acceleration this equals x + v·dt + a·dt²/2. Example: v 0, a -9.81, dt 1
        // moves x by -4.905. The passed-in object is changed in place and returned.
        state.x = state.x + dxdt * dt;
        state.v = state.v + dvdt * dt;

        return state;
    }
}
