/*
 * Emits a burst of pooled particles at Origin. Awake publishes the component as Instance, Start
 * builds the pool and preloads 48 particles, Play reactivates the object and starts a coroutine
 * that spends a 48-particle budget two per frame, and Clear deactivates the object and returns
 * every particle still out to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class Particle2DFactory : MonoBehaviour
{
    [SerializeField]
    private Particle2D particlePrefab;

    private int currentParticleCount;

    /// <summary>
    /// Burst size; at two particles per frame, 48 takes 24 frames.
    /// </summary>
    private static readonly int ParticleCount = 48;

    public static Particle2DFactory Instance { get; private set; }

    public Vector3 Origin { get; set; }

    List<Particle2D> particleList = new List<Particle2D>();

    Particle2DObjectPool particle2DObjectPool;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        this.particle2DObjectPool = new Particle2DObjectPool(this.particlePrefab, this.transform);
        // The preload runs only once it is subscribed to, so Subscribe is what starts it.
        particle2DObjectPool.PreloadAsync(ParticleCount, 1).Subscribe();
    }

    public void Play()
    {
        gameObject.SetActive(true);
        // Resetting the counter lets a later Play start a full burst; a coroutine still running
        // from an earlier Play shares the same counter.
        currentParticleCount = ParticleCount;
        StartCoroutine(CreateParticle());
    }

    public void Clear()
    {
        gameObject.SetActive(false);
        particle2DObjectPool.ReturnAll();
    }


    // パーティクル生成
    public IEnumerator CreateParticle()
    {
        // Two particles per pass, so 48 ends after 24 frames; an odd count would finish at -1.
        while (0 < currentParticleCount)
        {
            Create(Origin.x, Origin.y);
            currentParticleCount--;
            Create(Origin.x, Origin.y);
            currentParticleCount--;
            yield return null;
        }
    }

    public Particle2D Create(float x = 0f, float y = 0f, float xnoise = 0.2f, float ynoise = 0.2f)
    {
        Particle2D particle = this.particle2DObjectPool.Rent();
        particle.Alpha = 1;
        // worldPositionStays false keeps local coordinates, so Position places the particle
        // relative to this factory.
        particle.transform.SetParent(transform, false);
        particle.Position( x + Random.Range(-xnoise, xnoise), y + Random.Range(-ynoise, ynoise));
        particle.Scale = UnityEngine.Random.Range(1f, 1.2f);
        // The integer Range excludes its upper bound, so angles are whole degrees 0 to 358 and
        // lifetimes run 50 to 79 steps.
        particle.Velocity(Random.Range(0, 359), Random.Range(3f, 6f));
        particle.LifeTimeFrame = Random.Range(50, 80);
        return particle;
    }
}
