using UnityEngine;

public static partial class Scenes
{
    static void Title() { }
    static void Tutorial() { }
    static void Credit() { }
    static void Fade() { }
    static void Test() { }
}
