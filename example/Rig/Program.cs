// The Anima2D IK example: loads Rig.scene, runs the player loop, moves each target once and prints
// where each chain's tip ended and where the Control stands.
using System;
using System.Globalization;
using System.IO;
using Anima2D;
using UnityEngine;

public static class IkExample
{
    public static int Main(string[] args)
    {
        Host.LoadScene(Path.Combine(AppContext.BaseDirectory, "Rig.scene"));
        Host.Run(0.5f);
        GameObject.Find("ArmTarget").transform.position = new Vector3(-1, 1, 0);
        GameObject.Find("TailTarget").transform.position = new Vector3(4, 2, 0);
        Host.Run(0.5f);
        foreach (string name in new[] { "ArmIk", "TailIk" })
        {
            Ik2D ik = GameObject.Find(name).GetComponent<Ik2D>();
            Console.WriteLine(name + ": target " + at(ik.target.position) + ", tip " + at(ik.endBone.endPosition));
        }
        Console.WriteLine("Control: " + at(GameObject.Find("Control").transform.position));
        return 0;
    }

    static string at(Vector3 v)
    {
        return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", v.x, v.y);
    }
}
