// The game's scenes, built in code from the game's own classes: what each scene file would hold.
using UnityEngine;

public static partial class Scenes
{
    public static readonly string[] Names = { "title", "main", "fade", "test" };

    public static void Register()
    {
        Host.RegisterScene("title", Title);
        Host.RegisterScene("tutorial", Tutorial);
        Host.RegisterScene("credit", Credit);
        Host.RegisterScene("main", Main);
        Host.RegisterScene("fade", Fade);
        Host.RegisterScene("test", Test);
    }
}
