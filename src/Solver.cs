/// <summary>
/// Base integrator shared by the particle solvers; subclasses implement the acceleration overload
/// and inherit Damping, which starts at 1.
/// </summary>
public abstract class Solver {
    public float Damping;

    public abstract void Solve(ref UnityEngine.Vector2 position, ref UnityEngine.Vector2 positionOld, ref UnityEngine.Vector2 velocity, UnityEngine.Vector2 acceleration, float timeStep);

    public Solver() {
        Damping = 1.0f;
    }

    /// <summary>
    /// Turns force into acceleration as force / mass, so mass must be nonzero.
    /// </summary>
    public virtual void Solve(ref UnityEngine.Vector2 position, ref UnityEngine.Vector2 positionOld, ref UnityEngine.Vector2 velocity, UnityEngine.Vector2 force, float mass, float timeStep) {
        Solve(ref position, ref positionOld, ref velocity, force / mass, timeStep);
    }
}
