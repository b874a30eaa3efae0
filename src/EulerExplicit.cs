/// <summary>
/// Advances a particle one explicit Euler step: position moves by the old velocity scaled by 1 -
/// Damping, then velocity gains acceleration times timeStep.
/// </summary>
public class EulerExplicit : Solver {
    public override void Solve(ref UnityEngine.Vector2 position, ref UnityEngine.Vector2 positionOld, ref UnityEngine.Vector2 velocity, UnityEngine.Vector2 acceleration, float timeStep) {
        // save position to positionOld
        positionOld = position;

        // update particle position
        UnityEngine.Vector2 t = velocity * timeStep;
        t *= 1.0f - Damping;
        position += t;

        // update particle velocity
        t = acceleration * timeStep;
        velocity += t;
    }
}
