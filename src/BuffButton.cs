/*
 * Unity component that holds a Buff in b; Start, getBuff and Update are empty.
 */
using UnityEngine;

public class BuffButton: MonoBehaviour
{
	public Buff b;

    void Start()
    {
    }

    public void getBuff()
    {
    }

    void Update()
    {
       
    }
}
