using System;
using System.Collections.Generic;
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface;
using GameUtilities.UserInterface.Menus;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TunnelLords.Drillship;
using TunnelLords.Map;
using TunnelLords.Screens;
using TunnelLords.Settings;
using TunnelLordsData;
using Xunit;

namespace TunnelLords.Tests
{
    /// <summary>
    /// Walks the main menu of a fixture game by keys, as a player does.
    /// </summary>
    internal static class MenuDriver
    {
        /// <summary>
        /// Presses the keys one by one, giving the screens time to slide after each key other
        /// than an arrow.
        /// </summary>
        internal static void Press(GameFixture game, params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                game.PressEach(key >= Keys.Left && key <= Keys.Down ? 2 : 40, key);
            }
        }

        internal static object Active(GameFixture game)
        {
            return GameFixture.Field<object>(game.Get<MainMenuController>("mainMenuController"), "activeScreen");
        }

        internal static string Highlighted(GameFixture game)
        {
            var screen = GameFixture.Field<MainMenuScreen>(game.Get<MainMenuController>("mainMenuController"), "mainMenuScreen");
            return ((TextMenuItem)GameFixture.Field<Menu1DColumn>(screen, "mainMenu").GetHighlightedItem).MenuCommand;
        }

        /// <summary>
        /// Picks the keyboard on the input screen the game starts on, then moves down the main
        /// menu (it wraps) to the item.
        /// </summary>
        internal static void Highlight(GameFixture game, string item)
        {
            if (Active(game) is ControllerSelectScreen)
            {
                Press(game, Keys.Enter);
            }
            for (int i = 0; i < 8 && Highlighted(game) != item; i++)
            {
                Press(game, Keys.Down);
            }
        }

        internal static void Choose(GameFixture game, string item)
        {
            Highlight(game, item);
            Press(game, Keys.Enter);
        }
    }

    public class MenuJobsTests : IClassFixture<GameFixture>
    {
        private readonly GameFixture game;

        public MenuJobsTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void UnlockFullGameShowsTheStoreAddressAndContinueReturnsToTheMenu()
        {
            MenuDriver.Choose(game, "Unlock Full Game");
            var demo = Assert.IsType<TitleDemoScreen>(MenuDriver.Active(game));
            Assert.Equal("https://alberex.itch.io/tunnel-lords", GameFixture.Field<string>(demo, "itchUrl"));

            // Enter first finishes the text, then Continue Playing Demo is chosen.
            MenuDriver.Press(game, Keys.Enter, Keys.Down, Keys.Enter);
            Assert.IsType<MainMenuScreen>(MenuDriver.Active(game));
        }

        [Fact]
        public void OptionsItemsStepSaveKeepsThemAndEscapeDiscards()
        {
            MenuDriver.Choose(game, "Options");
            // Vibration, Music, Sound and Full Screen toggle; Left from the native size, native
            // again, then Left, Left, Right; Story Bulletins toggles; Save Settings And Return.
            MenuDriver.Press(game, Keys.Down, Keys.Enter, Keys.Down, Keys.Enter, Keys.Down, Keys.Enter, Keys.Down, Keys.Enter,
                Keys.Down, Keys.Down, Keys.Left, Keys.Up, Keys.Enter, Keys.Down, Keys.Left, Keys.Left, Keys.Right,
                Keys.Down, Keys.Enter, Keys.Down, Keys.Enter);

            // What the next start reads from Settings.txt in the game's folder.
            SettingsData saved = new SettingsManager(BuildPlatform.PCDemo, game.Get<string>("gameWindowsWorkingDirectory")).DeserializeSettings();
            Assert.False(saved.InputData.ControllerVibrates);
            Assert.True(saved.MusicData.Muted && saved.SoundData.Muted);
            Assert.False(saved.ResolutionData.FullScreen || saved.Bulletins);
            Assert.Equal(new Point(1024, 768), new Point(saved.ResolutionData.ResolutionWidth, saved.ResolutionData.ResolutionHeight));

            // Music is unmuted on the screen, then Escape puts the saved setting back.
            MenuDriver.Choose(game, "Options");
            MenuDriver.Press(game, Keys.Down, Keys.Down, Keys.Enter);
            Assert.False(game.Get<MusicManager>("musicManager").Muted);
            MenuDriver.Press(game, Keys.Escape);
            Assert.True(game.Get<MusicManager>("musicManager").Muted);
            Assert.IsType<MainMenuScreen>(MenuDriver.Active(game));
        }

        [Fact]
        public void CreditsShowAndEscapeOrCtrlReturnsToTheMenu()
        {
            foreach (Keys back in new[] { Keys.Escape, Keys.LeftControl })
            {
                MenuDriver.Choose(game, "Credits");
                Assert.IsType<CreditsScreen>(MenuDriver.Active(game));
                MenuDriver.Press(game, back);
                Assert.IsType<MainMenuScreen>(MenuDriver.Active(game));
            }
        }

        [Fact]
        public void CreditsTableIsCentredAcrossTheSplash()
        {
            var credits = GameFixture.Field<CreditsScreen>(game.Get<MainMenuController>("mainMenuController"), "creditsScreen");
            Rectangle table = GameFixture.Field<StringTable>(credits, "creditsTable").ScreenRect;
            Rectangle splash = GameFixture.Field<StaticSprite>(credits, "splash").ScreenRect;
            Assert.InRange(table.Center.X - splash.Center.X, -1, 1);
        }

        [Fact]
        public void KeyboardTakesOverFromALostPad()
        {
            var controller = game.Get<MainMenuController>("mainMenuController");
            MenuDriver.Choose(game, "Options");
            // Primary Input to controller, and no pad is connected.
            MenuDriver.Press(game, Keys.Enter);
            Assert.False(controller.ActiveControllerConnected);

            MenuDriver.Press(game, Keys.Enter);
            Assert.True(controller.ActiveControllerConnected);
            Assert.Equal(InputDevice.Keyboard, game.Get<InputLibrary>("inputLibrary").PrimaryInputDevice);
            MenuDriver.Press(game, Keys.Escape);
            Assert.IsType<MainMenuScreen>(MenuDriver.Active(game));
        }
    }

    public class ResumeGameTests : IClassFixture<GameFixture>
    {
        private readonly GameFixture game;

        public ResumeGameTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void EscapeOnTheMapOpensTheMenuWithResumeAndResumeReturnsToTheSameMap()
        {
            MenuDriver.Choose(game, "Start New Game");
            var ship = game.Get<DrillshipStateInfo>("drillshipStateInfo");
            Point location = game.Get<MineMap>("map").CurrentLocation;

            MenuDriver.Press(game, Keys.Escape);
            Assert.Equal(GameState.MainMenu, game.Get<GameState>("gameState"));
            Assert.Equal("Resume Game", MenuDriver.Highlighted(game));

            MenuDriver.Press(game, Keys.Enter);
            Assert.Equal(GameState.Map, game.Get<GameState>("gameState"));
            Assert.Same(ship, game.Get<DrillshipStateInfo>("drillshipStateInfo"));
            Assert.Equal(location, game.Get<MineMap>("map").CurrentLocation);
        }
    }

    public class QuitTests : IClassFixture<GameFixture>
    {
        private readonly GameFixture game;

        public QuitTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void QuitLeavesTheLoopThatRunAndProgramMainWaitOn()
        {
            MenuDriver.Highlight(game, "Quit");
            // Run loops over frames until the platform is exiting. Enter is held by hand, as no
            // frame may run after that: the game then has no map to update.
            object platform = GameFixture.Field<object>(game.Game, "Platform");
            Func<int> exiting = () => GameFixture.Field<int>(platform, "_isExiting");
            List<Keys> down = GameFixture.HeldKeys;
            down.Add(Keys.Enter);
            for (int i = 0; i < 300 && exiting() == 0; i++)
            {
                game.Game.RunOneFrame();
            }
            down.Remove(Keys.Enter);
            Assert.NotEqual(0, exiting());
        }
    }
}
