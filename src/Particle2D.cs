/*
 * One pooled 2D sprite particle: the factory sets its position, scale, alpha, velocity and
 * lifetime, then FixedUpdate fades it each physics step until the lifetime runs out and hands it
 * back to the pool that created it.
 */
using UnityEngine;

public class Particle2D : MonoBehaviour
{
    [SerializeField]
    private Sprite particle;

    public Particle2DObjectPool objectPool;

    private Rigidbody2D rigidbody;
    private SpriteRenderer renderer;

    public static readonly Vector3 NormalVector = new Vector3(1, 1, 1);

    /// <summary>
    /// Counted in FixedUpdate steps; the test reads the value before decrementing, so a lifetime of
    /// 50 gives 51 fading steps and the particle is returned on the 52nd.
    /// </summary>
    public int LifeTimeFrame { get; set; }

    public Rigidbody2D Rigidbody2D
    {
        get { return rigidbody ?? (rigidbody = GetComponent<Rigidbody2D>()); }
    }

    public SpriteRenderer Renderer
    {
        get { return renderer ?? (renderer = GetComponent<SpriteRenderer>()); }
    }

    public void Position(float x, float y)
    {
        Vector3 position = transform.localPosition;
        position.x = x;
        position.y = y;
        transform.localPosition = position;
    }

    public float Alpha
    {
        get { return Renderer.color.a; }
        set
        {
            Color color = Renderer.color;
            color.a = value;
            Renderer.color = color;
        }
    }

    public float Scale
    {
        set
        {
            // Multiplying the all-ones vector sets x, y and z to the same factor, so scaling stays
            // uniform.
            transform.localScale = value * NormalVector;
        }
    }

    public void Velocity(float angleDegree, float speed)
    {
        // Converts degrees to a direction: angle 90 with speed 4 gives velocity (0, 4), straight
        // up.
        var angle = Mathf.Deg2Rad * angleDegree;
        float x = speed * Mathf.Cos(angle);
        float y = speed * Mathf.Sin(angle);
        Rigidbody2D.velocity = new Vector2(x, y);
    }

    void MultiScale(float value)
    {
        transform.localScale *= value;
    }

    void MultiVelocity(float value)
    {
        this.rigidbody.velocity *= value;
    }

    void FixedUpdate()
    {
        if (this.LifeTimeFrame-- < 0)
        {
            LifeTimeFrame = 0;
            if (objectPool != null)
            {
                objectPool.Return(this);
            }

            return;
        }

        // Alpha shrinks by 2% per step: after 50 steps it is about 0.36 of its starting value.
        this.Alpha *= 0.98f;
    }
}
