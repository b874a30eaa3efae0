/// <summary>
/// Position Verlet step: new position = (2 - Damping)·x - (1 - Damping)·xOld + a·dt², so Damping 0
/// gives plain Verlet; velocity is then the last displacement divided by timeStep, which must be
/// nonzero.
/// </summary>
public class Verlet : Solver {
    public override void Solve(ref UnityEngine.Vector2 position, ref UnityEngine.Vector2 positionOld, ref UnityEngine.Vector2 velocity, UnityEngine.Vector2 acceleration, float timeStep) {
        UnityEngine.Vector2 temp;
        UnityEngine.Vector2 t = position;
        position = (2.0f - Damping) * position - (1.0f - Damping) * positionOld + acceleration * timeStep * timeStep;
        positionOld = t;

        temp = position - positionOld;
        velocity = temp / timeStep;
    }
}
