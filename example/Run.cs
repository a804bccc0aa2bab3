/*
 * Registers the builders of the run's prefabs and makes each object the way a prefab load does.
 * Every builder starts from a root made asleep by Build.Root or WindowRoot, adds components and
 * fills their fields, and only then calls Build.Wake, so the fields are in place before Awake
 * runs. Window prefabs are keyed "UI/Prefab/" plus the EUIName member, whose name the string
 * concatenation uses, e.g. "UI/Prefab/GamePlay". Materials hands each renderer a new pair of
 * materials.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prefabs of a run: the obstacles, the finish line, the player ball, the rebirth particle and
/// the run's windows, with their fields and buttons wired as in the editor.
/// </summary>
public static partial class Scenes
{
    static partial void RegisterRun()
    {
        Host.RegisterPrefab("Obstacle/Circle", Circle);
        Host.RegisterPrefab("Obstacle/Helix", Helix);
        Host.RegisterPrefab("Obstacle/LevelComplete", LevelComplete);
        // The player prefab is only a woken root with PlayerBall on it; no field is set.
        Host.RegisterPrefab("Player/Player", () => Build.Wake(Build.Root("Player").AddComponent<PlayerBall>().gameObject));
        Host.RegisterPrefab("Particles/Reborn_gather", RebornGather);
        Host.RegisterPrefab("UI/Prefab/" + EUIName.GamePlay, GamePlay);
        Host.RegisterPrefab("UI/Prefab/" + EUIName.GameOver, GameOver);
        Host.RegisterPrefab("UI/Prefab/" + EUIName.GameContinue, GameContinue);
        Host.RegisterPrefab("UI/Prefab/" + EUIName.GameGuide, GameGuide);
    }

    static Material[] Materials(string name)
    {
        // Each call makes two new Standard materials, e.g. "Circle" and "Circle_Inner", so
        // renderers filled from separate calls share no material.
        return new[] { new Material(Shader.Find("Standard")) { name = name }, new Material(Shader.Find("Standard")) { name = name + "_Inner" } };
    }

    /// <summary>
    /// A ring turned to face the player, with a unit (arc mesh and centre mark) for each colour.
    /// </summary>
    static GameObject Circle()
    {
        var ob = Build.Root("Circle").AddComponent<ObstacleBase>();
        // A half turn about the y axis; the units keep an identity rotation under it.
        ob.transform.localRotation = Quaternion.Euler(0, 180, 0);
        ob.m_Circles = new CircleUnit[4];
        // Four units, unit i stored in slot i of m_Circles.
        for (int i = 0; i < 4; i++)
        {
            var unit = Build.Add<CircleUnit>("Circle_" + i, ob.transform);
            unit.m_MeshFilter = unit.gameObject.AddComponent<MeshFilter>();
            unit.m_MeshCollider = unit.gameObject.AddComponent<MeshCollider>();
            unit.gameObject.AddComponent<MeshRenderer>().sharedMaterials = Materials("Circle");
            // The centre mark starts inactive.
            unit.m_CenterMark = Build.Obj("CenterMark", unit.transform, false).transform;
            ob.m_Circles[i] = unit;
        }
        return Build.Wake(ob.gameObject);
    }

    /// <summary>
    /// The helix of the perfect time: 10 long, from its position back towards the player.
    /// </summary>
    static GameObject Helix()
    {
        var helix = Build.Root("Helix").AddComponent<ObstacleHelix>();
        // Centre (0, 0, 5) with size (1.2, 1.2, 10) spans local z from 0 to 10 and x and y from
        // -0.6 to 0.6.
        helix.m_Bounds = new Bounds(new Vector3(0, 0, 5), new Vector3(1.2f, 1.2f, 10));
        Build.Add<MeshRenderer>("Mesh", helix.transform).sharedMaterials = Materials("Helix");
        return Build.Wake(helix.gameObject);
    }

    static GameObject LevelComplete()
    {
        var line = Build.Root("LevelComplete").AddComponent<LevelComplete>();
        Build.Add<BillBoard>("Label", line.transform);
        return Build.Wake(line.gameObject);
    }

    /// <summary>
    /// Two systems: the gathering sparks and a half-transparent glow.
    /// </summary>
    static GameObject RebornGather()
    {
        var p = Build.Root("Reborn_gather").AddComponent<RebirthParticle>();
        var glow = Build.Add<ParticleSystem>("Glow", p.transform);
        var main = glow.main;
        // main is a module accessor, so setting startColor through it changes the Glow system
        // itself, here white at half alpha.
        main.startColor = new Color(1, 1, 1, 0.5f);
        // Gather comes first and Glow second in m_Particle.
        p.m_Particle = new[] { Build.Add<ParticleSystem>("Gather", p.transform), glow };
        return Build.Wake(p.gameObject);
    }

    static GameObject GamePlay()
    {
        var win = WindowRoot<UIGamePlay>("GamePlay");
        // Start values shown before any score: score "0", level "1".
        win.Text_Score = Build.Text("Text_Score", win.transform, "0");
        win.Text_Level = Build.Text("Text_Level", win.transform, "1");
        win.Im_Progress = Build.Add<Image>("Im_Progress", win.transform);
        win.Im_Power = Build.Add<Image>("Im_Power", win.transform);
        return Build.Wake(win.gameObject);
    }

    static GameObject GameOver()
    {
        var win = WindowRoot<UIGameOver>("GameOver");
        win.Text_Score = Build.Text("Text_Score", win.transform);
        win.Text_Best = Build.Text("Text_Best", win.transform);
        // NewBest starts hidden while SkinMark starts shown.
        win.NewBest = Build.Obj("NewBest", win.transform, false);
        win.SkinMark = Build.Obj("SkinMark", win.transform);
        return Build.Wake(win.gameObject);
    }

    static GameObject GameContinue()
    {
        var win = WindowRoot<UIGameContinue>("GameContinue");
        // The buttons are not kept in fields; only their onClick listeners tie them to the window.
        Build.Button("Btn_Continue", win.transform, win.ButtonEvent_Continue);
        Build.Button("Btn_GiveUp", win.transform, win.ButtonEvent_GiveUp);
        return Build.Wake(win.gameObject);
    }

    static GameObject GameGuide()
    {
        var win = WindowRoot<UIGameGuide>("GameGuide");
        // Three guide steps, all hidden at first.
        win.m_Steps = new[] { Build.Obj("Step_0", win.transform, false), Build.Obj("Step_1", win.transform, false), Build.Obj("Step_2", win.transform, false) };
        return Build.Wake(win.gameObject);
    }
}
