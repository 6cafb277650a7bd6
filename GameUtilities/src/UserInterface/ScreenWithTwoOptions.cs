/*
 * A dialog built on WarningScreen that adds a two-item vertical menu, confirm first and deny
 * second, anchored near the bottom of the frame. When the screen is not transitioning, each Update
 * turns an Accept press into ActionConfirmed or ActionCancelled by the highlighted index. A Cancel
 * press sets ActionCancelled. Callers read the flags after Update, and TransitionIn clears both
 * and resets the menu so a reopened dialog starts fresh.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface.ScreenTransitions;
using GameUtilities.UserInterface.Menus;

namespace GameUtilities.UserInterface
{
    public class ScreenWithTwoOptions : WarningScreen
    {
        public bool ActionConfirmed { get; private set; }
        public bool ActionCancelled { get; private set; }
        
        private Menu1DColumn menu;

        public ScreenWithTwoOptions(ContentManager content, InputLibrary inputLibrary, SoundManager soundManager, string titleString, Rectangle rectangleToCenterIn, SpriteFont titleFont, SpriteFont bodyFont, Texture2D iconTexture) :
            base(content, inputLibrary, soundManager, titleString, rectangleToCenterIn, titleFont, bodyFont, iconTexture)
        {
            menu = new Menu1DColumn(content, inputLibrary, soundManager);
            menu.LayerDepth = 0.0f;
            ChangeMenuText("Yes", "No");
            ActionConfirmed = false;

            // Centering comes after the menu items exist, because the Position setter measures the
            // menu to place it.
            Position = UIHelper.CenterObject(rectangleToCenterIn, ScreenRect);
        }

        public void ChangeMenuSounds(string selectSound, string cancelSound)
        {
            menu.SetSelectSound(selectSound);
            menu.SetCancelSound(cancelSound);
        }

        public void ChangeMenuText(string confirmText, string denyText)
        {
            menu.ClearItems();
            menu.Add(new TextMenuItem(confirmText, bodyFont));
            menu.Add(new TextMenuItem(denyText, bodyFont));
        }

        public override void TransitionIn()
        {
            menu.ClearSelectedItems();
            menu.ResetHighlightedItems();
            ActionConfirmed = false;
            ActionCancelled = false;
            base.TransitionIn();
        }

        /// <summary>
        /// The setter tolerates being called while menu is still unassigned, then passes the value
        /// on to the frame.
        /// </summary>
        public override float LayerDepth
        {
            set
            {
                if (menu != null)
                {
                    menu.LayerDepth = value;
                }
                base.LayerDepth = value;
            }
        }

        /// <summary>
        /// The menu is centered horizontally in the frame, with its bottom 20 pixels above the
        /// frame's bottom edge.
        /// </summary>
        public override Vector2 Position
        {
            set
            {
                base.Position = value;
                menu.Position = new Vector2(UIHelper.CenterObject(this.ScreenRect, menu.ScreenRectangle).X,
                    ScreenRect.Bottom - 20 - menu.ScreenRectangle.Height);
            }
        }

        public override void Update(GameTime gameTime)
        {
            menu.Update(gameTime);
            // ActionConfirmed lasts for a single Update, while ActionCancelled stays set until the
            // next TransitionIn.
            ActionConfirmed = false;

            if (!IsTransitioning)
            {
                menu.UpdateInput();
            }

            // While the dialog slides in or out its menu takes no input, and neither does it.
            if (!IsTransitioning && inputLibrary.CheckForCommandPressed(InputCommands.Accept))
            {
                // Index 0 is the confirm item that ChangeMenuText adds first; any other
                // highlighted index counts as cancel.
                if (menu.HighlightedItemIndex == 0)
                {
                    ActionConfirmed = true;
                }
                else
                {
                    ActionCancelled = true;
                }
            }

            if (!IsTransitioning && inputLibrary.CheckForCommandPressed(InputCommands.Cancel))
            {
                ActionCancelled = true;
            }
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch batch)
        {
            base.Draw(batch);

            menu.Draw(batch);
        }
    }
}
