/*
 * UniRx object pool for Particle2D: CreateInstance instantiates the prefab under the given parent,
 * links the particle back to this pool so it can return itself, and records it so ReturnAll can
 * return every particle still out.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx.Toolkit;

public class Particle2DObjectPool : ObjectPool<Particle2D>
{
    private readonly Particle2D prefab;

    readonly Transform parent;

    List<Particle2D> particleList = new List<Particle2D>();

    public Particle2DObjectPool(Particle2D prefab, Transform parent)
    {
        this.prefab = prefab;
        this.parent = parent;
    }

    protected override Particle2D CreateInstance()
    {
        var particle = GameObject.Instantiate(prefab);
        particleList.Add(particle);
        particle.objectPool = this;
        particle.transform.SetParent(parent);
        return particle;
    }

    public void ReturnAll()
    {
        particleList.FindAll(particle => particle.gameObject.activeSelf).ForEach(Return);
    }
}
