/*
 * Base screen that lists the ship's minerals in a MineralMenu, in a fixed order. Two hints along
 * the bottom show the keys for removing all of an item or one of it. Subclasses reach the menu and
 * the mineral table through the protected fields and call PrepareMenu to rebuild the list. The
 * hint graphics follow the primary input device through the PrimaryInputChanged event and again on
 * every opening. The Position setter lays out the menu and hints, and PrepareMenu applies it again
 * after adding items.
 */
using System.Collections.Generic;
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface;
using Microsoft.Xna.Framework;
using TunnelLords.Menus;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TunnelLords.Screens {
    class ScreenWithMineralMenu : InGameMajorScreen {
        public ScreenWithMineralMenu(ContentManager content, InputLibrary inputLibrary, SoundManager soundManager,
            SpriteFont titleFont, SpriteFont bodyFont, string titleText,
            Dictionary<string, Mineral> mineralDic, string multiCommandText, string singleCommandText)
            : base(content, inputLibrary, soundManager, titleFont, bodyFont, titleText) {
            this.content = content;
            this.bodyFont = bodyFont;
            MineralDic = mineralDic;
            MineralMenu = new MineralMenu(content, inputLibrary, soundManager);
            MineralMenu.SetCancelSound(null);
            
            inputForRemovingAll.Font = bodyFont;
            inputForRemovingAll.PostGraphicString = multiCommandText;
            inputForRemovingOne.Font = bodyFont;
            inputForRemovingOne.PostGraphicString = singleCommandText;
            // Subscribing and then applying the current device makes the hints correct immediately
            // and after any later device change.
            inputLibrary.PrimaryInputChanged += UpdateInputDevice;
            UpdateInputDevice(inputLibrary.PrimaryInputDevice);
            // The screen has a fixed outer size of 839 by 600.
            ResizeScreen(839, 600, ResizeType.OuterSize);
        }

        /// <summary>
        /// Only the setter is overridden. One depth is passed to both hints, the menu and the base
        /// screen.
        /// </summary>
        public override float LayerDepth {
            set {
                inputForRemovingAll.LayerDepth = value;
                inputForRemovingOne.LayerDepth = value;
                MineralMenu.LayerDepth = value;
                base.LayerDepth = value;
            }
        }

        /// <summary>
        /// The menu is placed 12 to the right and the title's height plus 40 below the given value.
        /// For example, at (100, 100) with a 50-tall title it lands at (112, 190). The remove-all
        /// hint sits 30 in from the left and 40 above the bottom edge. The remove-one hint is
        /// right-aligned 40 from the right at the same height. The null check skips the child
        /// layout while MineralMenu is unassigned.
        /// </summary>
        public override Vector2 Position {
            get { return base.Position; }
            set {
                base.Position = value;
                Vector2 menuPosition = value + new Vector2(12, Title.ScreenRect.Height + 40);
                if (MineralMenu != null) { 
                    MineralMenu.SetActiveScreenPosition(menuPosition);
                    MineralMenu.Position = menuPosition;
                    inputForRemovingAll.Position = new Vector2(ScreenRect.Left + 30, ScreenRect.Bottom - inputForRemovingAll.ScreenRect.Height - 40);
                    inputForRemovingOne.Position = new Vector2(ScreenRect.Right - inputForRemovingOne.ScreenRect.Width - 40, inputForRemovingAll.Position.Y); 
                }
            }
        }

        public void UpdateInputDevice(PrimaryInputChange primaryInputChange) {
            UpdateInputDevice(primaryInputChange.NewPrimaryInputDevice);
        }
        
        /// <summary>
        /// With a keyboard, Z removes one and CTRL removes all. With a controller, X removes one
        /// and A removes all.
        /// </summary>
        public void UpdateInputDevice(InputDevice inputDevice) {
            if (inputDevice == InputDevice.Keyboard) {
                inputForRemovingOne.Graphic = LoadTexture("UserInterface/KeyboardKeys/ZKey");
                inputForRemovingAll.Graphic = LoadTexture("UserInterface/KeyboardKeys/CTRLKey");
            }
            else {
                inputForRemovingOne.Graphic = LoadTexture("UserInterface/ControllerButtons/xboxControllerButtonX");
                inputForRemovingAll.Graphic = LoadTexture("UserInterface/ControllerButtons/xboxControllerButtonA");
            }
        }

        private Texture2D LoadTexture(string filename) {
            return content.Load<Texture2D>(filename);
        }

        public override void TransitionIn() {
            UpdateInputDevice(inputLibrary.PrimaryInputDevice);
            PrepareMenu(new Point(0, 0));
            base.TransitionIn();
        }

        /// <summary>
        /// The menu animates every frame but reads input only while the screen is active.
        /// </summary>
        public override void Update(GameTime gameTime) {
            MineralMenu.Update(gameTime);
            if (IsActive) {
                MineralMenu.UpdateInput();
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// The menu and hints are drawn after the base, so they come after the background in call
        /// order.
        /// </summary>
        public override void Draw(SpriteBatch batch) {
            base.Draw(batch);
            MineralMenu.Draw(batch);
            inputForRemovingAll.Draw(batch);
            inputForRemovingOne.Draw(batch);
        }

        /// <summary>
        /// Only minerals present in DrillshipInfo.Minerals are listed, in mineralDisplayOrder. Each
        /// present name must also be a key in MineralDic, or the lookup throws
        /// KeyNotFoundException. Assigning Position to itself runs the setter again so the new
        /// items are laid out.
        /// </summary>
        protected void PrepareMenu(Point highlightedIndex) {
            MineralMenu.ClearItems();
            foreach (string mineralName in mineralDisplayOrder) {
                if (DrillshipInfo.Minerals.ContainsKey(mineralName)) {
                    InventoryItem item =
                        new InventoryItem(MineralDic[mineralName], DrillshipInfo.Minerals[mineralName], bodyFont);
                    item.Position = Position;
                    MineralMenu.Add(item);
                }
            }
            MineralMenu.SetHighlightedIndex(highlightedIndex);
            Position = Position;
        }

        #region Fields

        protected readonly MineralMenu MineralMenu;
        protected readonly Dictionary<string, Mineral> MineralDic;
        private readonly ContentManager content;
        private readonly StringWithGraphic inputForRemovingAll = new StringWithGraphic();
        private readonly StringWithGraphic inputForRemovingOne = new StringWithGraphic();
        private readonly SpriteFont bodyFont;
        /// <summary>
        /// A mineral not named here is never listed, even if the ship carries it.
        /// </summary>
        private readonly List<string> mineralDisplayOrder = new List<string> {
                                                                                  "Iron", "Copper", "Silver", "Gold",
                                                                                  "Uranium", "Emerald", "Titanium", "Ruby",
                                                                                  "Plutonium", "Diamond"
                                                                              };
        #endregion
    }
}
