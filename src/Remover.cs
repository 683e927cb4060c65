/*
 * Holds references to ground, left and right 2D box colliders and a private counter that starts at
 * zero.
 */
using UnityEngine;

public class Remover : Common_Cached
{
	public BoxCollider2D groundRemover, leftRemover, rightRemover;
    private int dieMonsterCount = 0;

    public Remover()
		: base()
	{

	}
}
