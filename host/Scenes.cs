// The start's scene builders and prefabs: each scene's objects with the project's components, blank placeholders for art and sound.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PathologicalGames;
using Spine.Unity;
using UnityEngine;

public static class Scenes
{
    public const string First = "LoadingFirst";

    public static void Register()
    {
        Engine.RegisterScene(First, BuildFirst);
        Engine.RegisterScene("Menu", BuildMenu);
        Engine.RegisterScene("LoadingShop", BuildShop);
        // Each load of LoadingGamePlay makes a new object tagged Player, which
        // EnemyController.Start finds by that tag, and BuildBattle gives it a PlayerController.
        Engine.RegisterScene("LoadingGamePlay", () => BuildBattle(new GameObject("Player") { tag = "Player" }));
        Engine.RegisterScene("GamePlayArena", BuildArena);
        for (int i = 0; i <= 30; i++)
        {
            // Copied per pass: the lambda would otherwise capture the shared loop variable, and
            // every factory would see 31 once the loop ends.
            int id = i;
            Engine.RegisterPrefab("Enemy/" + id, () => Enemy(id));
        }
        for (int i = 0; i < 8; i++)
        {
            // Four paths by eight indices give 32 prefabs; the index is not passed on, so every
            // index of a path builds the same object, and the foreach variable is fresh per pass,
            // so each lambda keeps its own path.
            foreach (string path in new[] { "BG/", "Platform/", "Arena/BG/", "Arena/Platform/" })
                Engine.RegisterPrefab(path + i, () => Ground(path));
        }
        for (int i = 0; i < 4; i++)
            Engine.RegisterPrefab("Pet/" + i, () => new GameObject("Pet"));
        Engine.RegisterPrefab("UIGamePlay/SystemWin", () => Make<SystemWinController>("SystemWin"));
        Engine.RegisterPrefab("UIGamePlay/SystemLose", () => Make<SystemLoseController>("SystemLose"));
        // Size 0 for _UIGamePlay keeps Fill from giving that field a placeholder, so it stays
        // null.
        Engine.RegisterPrefab("UIGamePlay/systemPause", () => Make<Spine.SystemPause>("systemPause", ("_UIGamePlay", 0)));
        Engine.RegisterPrefab("UIGamePlay/systemPauseArena", () => Make<Spine.SystemPause>("systemPauseArena", ("_UIGamePlay", 0)));
        Engine.RegisterPrefab("SelectMap/Stage", () => Make<StageController>("Stage"));
        Engine.RegisterPrefab("SelectMap/WindowStage", () => Make<WindowStageController>("WindowStage"));
        Engine.RegisterPrefab("Shop/Bullet", () => { GameObject bullet = new GameObject("Bullet"); bullet.AddComponent<Rigidbody2D>().gravityScale = 0; return bullet; });
        // Prefabs of the first commit's components that no script loads by path: the game code that casts
        // skills and drops items is not part of it, so the host's spawn command places them.
        Engine.RegisterPrefab("Skill/CompleteAnim", () => Skill("CompleteAnim", 9, "attack"));
        Engine.RegisterPrefab("Skill/CompleteAnim5", () =>
        {
            GameObject skill = Skill("CompleteAnim5", 5);
            // A trigger with a weightless Rigidbody2D: it reports overlaps without being pushed or
            // falling.
            skill.AddComponent<BoxCollider2D>().isTrigger = true;
            skill.AddComponent<Rigidbody2D>().gravityScale = 0;
            return skill;
        });
        Engine.RegisterPrefab("Skill/Shield", () =>
        {
            ShieldSkillController shield = Add<ShieldSkillController>(new GameObject("Shield"));
            Animate(shield.skeletonShield, "start", false, 1f);
            return shield.gameObject;
        });
        Engine.RegisterPrefab("Drop/Coin", () =>
        {
            CoinDrop coin = Add<CoinDrop>(new GameObject("Coin"), c => c.numberCoin = 10);
            coin.gameObject.AddComponent<Rigidbody2D>();
            // Small enough that CoinDrop's downward BoxCast finds the platform it lands on.
            coin.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
            coin.Eff.SetActive(false);
            return coin.gameObject;
        });
        Engine.RegisterPrefab("Drop/Item", () => Add<DestroyItemController>(new GameObject("Item")).gameObject.AddComponent<tk2dSprite>().gameObject);
        Engine.RegisterPrefab("Effect/Tk2dAnim", () =>
        {
            Completetk2dAnim effect = Add<Completetk2dAnim>(new GameObject("Tk2dAnim"));
            effect.anim.DefaultClip = new tk2dSpriteAnimationClip { name = "effect", length = 0.5f };
            return effect.gameObject;
        });
    }

    static void BuildFirst()
    {
        // Player is set in the callback, before Fill, so Fill sees a non-null field and does not
        // replace it with a placeholder child.
        LoadingFirst loading = Add<LoadingFirst>(new GameObject("LoadingFirst"), l => l.Player = new GameObject("Player").transform);
        loading.Player.position = new Vector3(-4.1f, -1.5f, 0);
        Add<EndlessRotate>(new GameObject("LoadingIcon"));
        Add<AdsVideoController>(new GameObject("AdsVideoController"));
        Add<AudioController>(new GameObject("AudioController"));
        Add<InappController>(new GameObject("InappController"));
    }

    static void BuildMenu()
    {
        GameObject dialog = new GameObject("LoginSocial");
        // _loadingLogin is the placeholder Fill made; the dialog is built hidden and handed to the
        // menu.
        Add<LoginSocial>(dialog)._loadingLogin.SetActive(false);
        dialog.SetActive(false);
        MenuController menu = Add<MenuController>(new GameObject("Menu"), m => m._dialogLogin = dialog);
        menu.btnLogin.SetActive(false);
    }

    static void BuildShop()
    {
        SelectMapController select = Add<SelectMapController>(new GameObject("SelectMap"));
        // Ten planets, Map0 to Map9; each BoxCollider lets a tap reach it.
        for (int i = 0; i < 10; i++)
        {
            GameObject planet = new GameObject("Map" + i);
            planet.AddComponent<BoxCollider>();
            planet.AddComponent<tk2dSprite>();
            // idMap is the digit after "Map": for Map7, name[3] is '7' and '7' - '0' is 7; one
            // character is read, so this holds only for the ten names built here.
            Add<Spine.MapController>(planet, m => { m.idMap = planet.name[3] - '0'; m.selectMap = select; });
        }
        Add<PVPModeDialog>(new GameObject("PVPModeDialog"), d => d._selectMapController = select)._EnterName.SetActive(false);
        SkillTreeController tree = Add<SkillTreeController>(new GameObject("SkillTree"));
        for (int i = 0; i < 4; i++)
        {
            int type = i;
            // type is copied per pass for the lambda; each zodiac gets ten placeholder level
            // objects.
            Add<ZodiacController>(new GameObject("Zodiac" + i), z => { z.type = type; z.skillTree = tree; z.selectMapCon = select; }, ("level", 10));
        }
        Add<SystemPackController>(new GameObject("SystemPack"), null, ("playerPack", 6), ("bonusPack", 6), ("spritePage", 6));
        GameObject shop = new GameObject("PlayerShop");
        shop.transform.position = new Vector3(-3, 0, 0);
        // start is null, so Animate keys the 0.6-second length and the attack event under attack1.
        Animate(shop.AddComponent<SkeletonAnimation>(), null, false, 0.6f, "attack");
        Add<PlayerShopController>(shop, p => { p.type = 8; p.bullet1 = (GameObject)Resources.Load("Shop/Bullet"); });
        GameObject point = new GameObject("PetPoint");
        point.transform.position = new Vector3(3, 0, 0);
        PetShopController pet = Add<PetShopController>(new GameObject("PetShop"), p => { p.type = 1; p.point = point; }, ("child", 2));
        foreach (GameObject part in pet.child)
            part.AddComponent<MeshRenderer>();
    }

    /// <summary>
    /// Shared by LoadingGamePlay and the arena; the PlayerController is added only when the player
    /// lacks one.
    /// </summary>
    public static UIGamePlayController BuildBattle(GameObject player)
    {
        player.transform.position = new Vector3(0, -2.05f, 0);
        if (player.GetComponent<PlayerController>() == null)
            Add<PlayerController>(player);
        GameObject screen = new GameObject("UIGamePlay");
        screen.AddComponent<SpawnPool>();
        // Fill makes three AudioClips named AudioClipClip0 to AudioClipClip2 and four Materials
        // named mat0 to mat3.
        UIGamePlayController ui = Add<UIGamePlayController>(screen, u => u.Player = player, ("AudioClipClip", 3), ("mat", 4));
        ui.clipExp.ClipRect = new Rect(0, -1, 1, 1);
        // The platform's top is the ground line that the player and the enemies stand on.
        ui.pointInstancePlatform.position = new Vector3(0, -2.3f, 0);
        ui.BtnSpecial.AddComponent<BoxCollider>();
        ui.txtTimeClipHealth.gameObject.SetActive(false);
        // ComboNoti goes on the _arenaCombo placeholder, which starts hidden;
        // ComboNoti.SetNewCombo shows it again for a streak of two or more kills.
        Add<ComboNoti>(ui._arenaCombo);
        ui._arenaCombo.SetActive(false);
        ComBoController combo = Add<ComBoController>(new GameObject("ComBo"));
        combo.textMeshIncreaseDmg.gameObject.SetActive(false);
        return ui;
    }

    static void BuildArena()
    {
        // Built before the fighters, whose PlayerArena components add themselves to the list that
        // ArenaController's Awake resets.
        Add<ArenaController>(new GameObject("Arena"));
        // The local fighter, team 0, owned by this client; BuildBattle then sets it at x 0, y
        // -2.05 and adds its PlayerController and the battle UI.
        GameObject local = Fighter("PlayerArena0", 0, true, 0);
        BuildBattle(local);
        // The network's other players: five opponents, apart from one another.
        float[] at = { 3, 4.5f, 9, 10.5f, 12 };
        for (int i = 0; i < at.Length; i++)
            Fighter("PlayerArena" + (i + 1), 1, false, at[i]);
    }

    static GameObject Fighter(string name, int team, bool mine, float x)
    {
        GameObject go = new GameObject(name) { tag = "Player" };
        go.transform.position = new Vector3(x, -2.05f, 0);
        // isMine lets ArenaController.PlayerDied tell the local player from the opponents.
        go.AddComponent<PhotonView>().isMine = mine;
        go.AddComponent<BoxCollider2D>();
        Add<PlayerArena>(go, p => { p.team = team; p.hp = GameManager.totalHP; });
        return go;
    }

    static GameObject Skill(string name, int type, params string[] events)
    {
        // The size 0 for _parent keeps it null for the spawn command to set to the caster; a size
        // of 0 skips any field, array or not.
        CompleteAnim skill = Add<CompleteAnim>(new GameObject(name), s => { s.type = type; s.damage = 100000; }, ("_parent", 0));
        // The clip named animation plays once over one second and raises the given events.
        Animate(skill.skeleton, "animation", false, 1f, events);
        return skill.gameObject;
    }

    static GameObject Enemy(int id)
    {
        GameObject go = new GameObject("Enemy" + id) { tag = "Enemy" };
        go.AddComponent<BoxCollider2D>();
        // Bosses are prefabs 21 to 30.
        Add<EnemyController>(go, e => { e.hp = id < 21 ? 100 + 20 * id : 1000 * (id - 19); e.damage = 5 + id; e.coin = 10 + id; });
        return go;
    }

    static GameObject Ground(string path)
    {
        // Slashes are dropped from the name: Arena/Platform/ gives ArenaPlatform.
        GameObject go = new GameObject(path.Replace("/", ""));
        // Both Platform/ and Arena/Platform/ end this way and get the tag, the Platform layer and
        // a 40 by 0.5 collider; backgrounds stay bare.
        if (path.EndsWith("Platform/"))
        {
            go.tag = "Platform";
            go.layer = LayerMask.NameToLayer("Platform");
            go.AddComponent<BoxCollider2D>().size = new Vector2(40, 0.5f);
        }
        return go;
    }

    static GameObject Make<T>(string name, params (string, int)[] arrays) where T : Component, new()
    {
        return Add<T>(new GameObject(name), null, arrays).gameObject;
    }

    /// <summary>
    /// Sets the start animation and a single length and event list, keyed by start, or by attack1
    /// when start is null.
    /// </summary>
    static void Animate(SkeletonAnimation skeleton, string start, bool loop, float length, params string[] events)
    {
        skeleton.startAnimation = start;
        skeleton.startLoop = loop;
        skeleton.lengths = new Dictionary<string, float> { { start ?? "attack1", length } };
        skeleton.events = new Dictionary<string, string[]> { { start ?? "attack1", events } };
    }

    /// <summary>
    /// Order matters: set runs before Fill, so the fields it assigns are non-null and kept; Fill
    /// then fills the rest.
    /// </summary>
    public static T Add<T>(GameObject go, Action<T> set = null, params (string field, int size)[] arrays) where T : Component, new()
    {
        T component = go.AddComponent<T>();
        set?.Invoke(component);
        Fill(component, arrays);
        return component;
    }

    // Gives each empty serialized field of the project's component a blank placeholder named after the field;
    // arrays get the size given (0 leaves a field empty for the code to set).
    static void Fill(Component component, (string field, int size)[] arrays)
    {
        foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // Skips fields declared outside the game's assembly, such as inherited engine fields,
            // and any non-null value; a value-type field boxes to a non-null object, so ints,
            // floats and bools are never filled.
            if (f.DeclaringType.Assembly != typeof(GameManager).Assembly || f.GetValue(component) != null)
                continue;
            // The listed size for this field, or -1 when it is not listed.
            int size = arrays.Where(a => a.field == f.Name).Select(a => a.size).DefaultIfEmpty(-1).First();
            if (size == 0)
                continue;
            // Arrays get placeholders only when listed with a positive size; an unlisted array
            // stays null, while any non-array field is filled.
            if (f.FieldType.IsArray && size > 0)
            {
                Array array = Array.CreateInstance(f.FieldType.GetElementType(), size);
                for (int i = 0; i < size; i++)
                    array.SetValue(Blank(component.gameObject, f.FieldType.GetElementType(), f.Name + i), i);
                f.SetValue(component, array);
            }
            else if (!f.FieldType.IsArray)
                f.SetValue(component, Blank(component.gameObject, f.FieldType, f.Name));
        }
    }

    static object Blank(GameObject owner, Type type, string name)
    {
        if (type == typeof(AudioClip))
            return new AudioClip(name);
        if (type == typeof(Material))
            return new Material { name = name };
        // Other non-component types, such as strings or lists, get null and so stay unset.
        if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            return null;
        GameObject child = new GameObject(name);
        child.transform.SetParent(owner.transform);
        child.transform.localPosition = Vector3.zero;
        if (type == typeof(GameObject))
            return child;
        if (type == typeof(Transform))
            return child.transform;
        // AddComponent<T> is called through reflection because the type is known only at run time.
        Component c = (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(child, null);
        // Placeholder components of the game's own scripts are filled in turn, with no sizes, so
        // their arrays stay null.
        if (c is MonoBehaviour && type.Assembly == typeof(GameManager).Assembly)
            Fill(c, new (string, int)[0]);
        return c;
    }
}
