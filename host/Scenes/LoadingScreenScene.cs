// 00_LoadingScreen: the persistent managers (SaveManager first: creation order is Awake order) and the loading screen with its three dots.
using UnityEngine;
using static Host.Build;

namespace Host
{
    static class LoadingScreenScene
    {
        /// <summary>The managers every scene relies on, with their inspector values.</summary>
        public static void Managers(Assets a, State startState, bool testing = false)
        {
            Obj("SaveManager").Add<SaveManager>();
            Obj("GameManager").Add<GameManager>(g =>
            {
                // startState is written into the private _state field by reflection; Build passes
                // OnStartSplash.
                Set(g, "_state", startState);
                g.levelObjects = a.Levels;
            });
            GameObject audio = Obj("AudioManager");
            audio.Add<AudioSource>(s => s.loop = true);
            audio.Add<AudioManager>(m =>
            {
                m.mixer = a.Mixer;
                // The clip names "Menu" and "Level" match the Music/Menu clip loaded here and
                // Music/Level, which Assets gives to every level as its music.
                m.nameClips = new[] { "Menu", "Level" };
                m.menuClip = Resources.Load<AudioClip>("Music/Menu");
            });
            Obj("SkinManager").Add<SkinManager>(m =>
            {
                m.skinData = a.Skins;
                m.matColorA = a.ColorA;
                m.matColorB = a.ColorB;
            });
            GameObject gamePlay = Obj("GamePlayManager");
            // These two AudioSources, Pause and then Win, differ only by their clips and the order
            // in which they are added.
            gamePlay.Add<AudioSource>(s => s.clip = a.Sound("Pause"));
            gamePlay.Add<AudioSource>(s => s.clip = a.Sound("Win"));
            // testing defaults to false, so Build leaves isTesting off.
            gamePlay.Add<GamePlayManager>(g => g.isTesting = testing);
            Obj("TouchScreen").Add<TouchScreen>();
            Obj("SocialManager").Add<SocialManager>();
            Obj("AchievementManager").Add<AchievementManager>();
            Obj("MitedexSceneManager").Add<MitedexSceneManager>();
            Obj("AdManager").Add<AdManager>();
            Obj("IAPManager").Add<IAPManager>();
        }

        public static void Build(Assets a)
        {
            Managers(a, State.OnStartSplash);
            GameObject canvas = Canvas("CanvasLoading").gameObject;
            Image("Logo", canvas, a.Sprite("Logo"));
            // The three dots share one cached "Dot" sprite and are passed to LoadingScreen in
            // order, Dot1 to Dot3.
            canvas.Add<LoadingScreen>(l => l.imgPoints = new[]
            {
                Image("Dot1", canvas, a.Sprite("Dot")).gameObject,
                Image("Dot2", canvas, a.Sprite("Dot")).gameObject,
                Image("Dot3", canvas, a.Sprite("Dot")).gameObject
            });
        }
    }
}
