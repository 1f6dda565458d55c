using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GamePlayer
{
    /// <summary>
    /// What the Game scene's parts share: the canvas and its areas, the cameras and the objects one part makes and
    /// another reads. The canvas is 1080 x 1920 units with its origin at the bottom-left corner.
    /// </summary>
    public class GameParts
    {
        public RectTransform Canvas;
        /// <summary>The main screen: top bar, buttons over the game view, tabs and their panels.</summary>
        public RectTransform Main;
        /// <summary>The top bar (y 1650..1920): gold, level, stage; room for small buttons at its right.</summary>
        public RectTransform Top;
        /// <summary>Each tab's panel (a TogglePanels, 1080 x 430 at y 100), in TogglePanelTypes order.</summary>
        public RectTransform[] Tabs;
        /// <summary>UIManager.SubButtonHead's children (y 540), one per tab; a tab's own buttons above its panel go inside.</summary>
        public RectTransform[] SubButtons;
        public Transform SubButtonHead;
        /// <summary>UIManager.ToggleHead: the five tab buttons; child 2 is the bag tab.</summary>
        public Transform ToggleHead;
        /// <summary>Full-screen panels, above the main screen.</summary>
        public RectTransform Popups;
        public UIManager UI;
        public Transform Pool;
        public Camera MainCamera;
        public Camera UICamera;
        public CoinManager CoinManager;
        /// <summary>Made first, so that its Start hides the hints before UIManager's Start runs the join that may ask for them.</summary>
        public TutorialManager Tutorial;
        /// <summary>GachaManager.PetImagesHead and PetImagesList: one Pets_ONUI per PetTypeIndex, made by the pets part.</summary>
        public RectTransform PetImagesHead;
        public List<Pets_ONUI> PetImages = new List<Pets_ONUI>();
    }

    /// <summary>The scenes in the build: "Loading" first, then "Game", as Unity's scene files held them.</summary>
    public static partial class Scenes
    {
        public static void Register()
        {
            SceneManager.Register("Loading", BuildLoading);
            SceneManager.Register("Game", BuildGame);
        }

        public static void BuildGame()
        {
            var g = new GameParts { Tutorial = Build.Obj("TutorialManager").Add<TutorialManager>() };
            BuildFrame(g);
            BuildStage(g);
            BuildWeapons(g);
            BuildEffects(g);
            BuildPets(g);
            BuildBag(g);
            BuildTorches(g);
            BuildBoosters(g);
            BuildMissions(g);
            BuildSettings(g);
        }

        /// <summary>A canvas named "Canvas", off to the side of the game world, seen by its own camera.</summary>
        internal static RectTransform Canvas(out Camera uiCamera)
        {
            RectTransform canvas = Build.UI("Canvas", null, 0, 0, 1080, 1920);
            canvas.position = new Vector3(100, 0, 0);
            canvas.localScale = Vector3.one * 0.01f;
            uiCamera = Build.Obj("UICamera", null, 105.4f, 9.6f).Add<Camera>();
            uiCamera.orthographicSize = 9.6f;
            uiCamera.transform.position = new Vector3(105.4f, 9.6f, -10);
            return canvas;
        }
    }
}
