/*
 * Exercises the shared interface and sound library inside a game started by GameFixture, taking
 * its content loader, input library and sound manager from private game fields. A key press is
 * faked without running game frames: the key is added to the keyboard's held list, the keyboard
 * input manager is updated, the widget takes its input once, and the key is released and the
 * manager updated again. Grid opens a two-dimensional menu's protected state so tests can fill its
 * columns and place its cursor directly.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface;
using GameUtilities.UserInterface.Menus;
using GameUtilities.UserInterface.Paragraphs;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace TunnelLords.Tests
{
    /// <summary>
    /// The library's widgets, menus and sounds, made with the running game's content, keys and
    /// sound manager.
    /// </summary>
    public class LibraryTests : IClassFixture<GameFixture>
    {
        /// <summary>
        /// One fixture serves every test in this class, so a test that changes shared game state,
        /// such as muting the sound manager, sets it back before it ends.
        /// </summary>
        private readonly GameFixture game;

        public LibraryTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Test grid over the protected 2D menu state; Put is used below with column indexes 0 to
        /// 2.
        /// </summary>
        private class Grid : Menu2D
        {
            public Grid(GameFixture game)
                : base(game.Game.Content, game.Get<InputLibrary>("inputLibrary"), game.Get<SoundManager>("soundManager"), 3)
            {
            }

            /// <summary>
            /// Each height becomes an active 10-pixel-wide cell, registered with the menu through
            /// AddMenuItem and also appended to the column's own list, so the column list must
            /// already exist in menu2DItems.
            /// </summary>
            public void Put(int column, params int[] heights)
            {
                foreach (int height in heights)
                {
                    var cell = new MenuLayoutTests.Cell(10, height) { IsActive = true };
                    AddMenuItem(cell);
                    menu2DItems[column].Add(cell);
                }
            }

            /// <summary>
            /// Reads and writes the protected cursor point directly, so a test can start the cursor
            /// on any cell without pressing keys.
            /// </summary>
            public Point Cursor
            {
                get { return currentPoint; }
                set { currentPoint = value; }
            }
        }

        /// <summary>
        /// The keyboard reads the key down, the widget takes its input, then the key goes up.
        /// </summary>
        private void press(Keys key, Action takeInput)
        {
            // The first keyboard update records the key as newly down before the widget reads
            // input; the second records it as up again, so the next press is seen as a fresh one
            // rather than a held key.
            var keyboard = GameFixture.Field<KeyboardInputManager>(game.Get<InputLibrary>("inputLibrary"), "keyInputManager");
            GameFixture.HeldKeys.Add(key);
            keyboard.Update(new GameTime());
            takeInput();
            GameFixture.HeldKeys.Remove(key);
            keyboard.Update(new GameTime());
        }

        [Fact]
        public void BoxContentIsTheBoxLessItsCorners()
        {
            // The content rectangle is the outer 200 by 100 box moved in by half the empty border
            // on each side and shrunk by the whole border, so the expected value follows from
            // whatever border sizes the box reports.
            var box = new ScreenBox(game.Game.Content) { Position = new Vector2(10, 20) };
            box.Resize(200, 100, ResizeType.OuterSize);
            Assert.Equal(new Rectangle(10 + box.BoxEmptyWidth / 2, 20 + box.BoxEmptyHeight / 2, 200 - box.BoxEmptyWidth, 100 - box.BoxEmptyHeight),
                box.ContentRectangle);
        }

        [Fact]
        public void SpriteShowsTheWholeTextureInTheGivenRectangle()
        {
            // A real texture from the game's content is needed; initialising with only a screen
            // rectangle should make the source rectangle the whole texture.
            Texture2D texture = game.Game.Content.Load<Texture2D>("UserInterface/BorderCorners");
            var sprite = new StaticSprite();
            sprite.Initialize(texture, new Rectangle(30, 40, 5, 6));
            Assert.Equal(new Rectangle(30, 40, 5, 6), sprite.ScreenRect);
            Assert.Equal(texture.Bounds, sprite.SourceRect);
        }

        [Fact]
        public void PageStartingOnARowLeftEmptyByLineBreaksDrawsItsPhrases()
        {
            // Rows 0, 3 and 4, two rows a page: the second page starts at the empty row 2.
            var data = new ParagraphData();
            data.Initialize(new List<Phrase> { new Phrase("One", null, 0, 1, 0, Color.White),
                new Phrase("Two", null, 0, 1, 3, Color.White), new Phrase("Three", null, 0, 1, 4, Color.White) }, 0, 5);
            var paragraph = new Paragraph(2, 20);
            paragraph.ActivateBox(data);
            // Each update gets a 16 ms frame, and the button sequence press, release, press, press
            // is what moves the paragraph on to its second page.
            var frame = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16));
            foreach (bool button in new[] { true, false, true, true })
            {
                paragraph.Update(frame, button);
            }

            Assert.Equal(2, GameFixture.Field<int>(paragraph, "displayedTextBaseLine"));
            object first = typeof(Paragraph).GetMethod("findDrawStartIndex", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(paragraph, null);
            Assert.Equal(1, first);
        }

        [Fact]
        public void TwoOptionsDialogTakesNoAnswerWhileItSlidesIn()
        {
            // The game's body font serves as both fonts of the dialog.
            var font = game.Get<SpriteFont>("bodyFont");
            var dialog = new ScreenWithTwoOptions(game.Game.Content, game.Get<InputLibrary>("inputLibrary"), game.Get<SoundManager>("soundManager"),
                "Delete Saved Game", new Rectangle(0, 0, 1280, 720), font, font, null);
            // Enter arrives on the first update after the slide starts, with a zero game time, so
            // the dialog is still moving in and must take neither answer.
            dialog.TransitionIn();
            press(Keys.Enter, () => dialog.Update(new GameTime()));
            Assert.False(dialog.ActionConfirmed || dialog.ActionCancelled);
        }

        [Fact]
        public void MutedManagerPlaysNoSequenceOfSounds()
        {
            // The sound manager is the game's own, so Muted is set back to false at the end for
            // the other tests in this class.
            var sounds = game.Get<SoundManager>("soundManager");
            sounds.Muted = true;
            sounds.PlaySounds("MenuSelect", "MenuCancel");
            Assert.Empty(sounds.GetPlayingSounds());
            sounds.Muted = false;
        }

        [Fact]
        public void GridCursorMovesRightPastColumnsTooShortForItsRow()
        {
            // Columns 0 and 1 hold one cell each and column 2 holds three, so row 2 exists only in
            // column 2; pressing Right from (2, 2) finds no other column with that row, and the
            // test expects the cursor to end where it started.
            var grid = new Grid(game);
            grid.Put(0, 10);
            grid.Put(1, 10);
            grid.Put(2, 10, 10, 10);
            grid.Cursor = new Point(2, 2);
            press(Keys.Right, grid.UpdateInput);
            Assert.Equal(new Point(2, 2), grid.Cursor);
        }

        [Fact]
        public void AcceptOnAnEmptyGridSelectsNothing()
        {
            // One cell is added and then cleared, leaving a grid whose columns exist but hold
            // nothing.
            var grid = new Grid(game);
            grid.Put(0, 10);
            grid.ClearItems();
            // The menu takes input every frame, a frame with no key first.
            grid.UpdateInput();
            press(Keys.Enter, grid.UpdateInput);
            // With no items, accepting must return no selected item rather than a stale one.
            Assert.Null(grid.GetSelectedItem());
        }

        [Fact]
        public void ColumnStacksEachItemBelowThePreviousOneAndUpOnAnEmptyColumnKeepsTheCursorAtTheTop()
        {
            var column = new Menu1DColumn(game.Game.Content, game.Get<InputLibrary>("inputLibrary"), game.Get<SoundManager>("soundManager"));
            // Up is pressed while the column is still empty; the first item added afterwards must
            // still be the highlighted one.
            press(Keys.Up, column.UpdateInput);
            var first = new MenuLayoutTests.Cell(10, 10);
            column.Add(first);
            column.Add(new MenuLayoutTests.Cell(10, 30));
            column.Add(new MenuLayoutTests.Cell(10, 20));

            Assert.Same(first, column.GetHighlightedItem);
            // Each item sits below the previous one by that item's height: the first at 10, then
            // 10 + 10 = 20 below the 10-high cell, then 20 + 30 = 50 below the 30-high cell.
            Assert.Equal(new[] { 10f, 20f, 50f }, GameFixture.Field<List<Vector2>>(column, "menuRelativePositions").ConvertAll(p => p.Y));
        }
    }
}
