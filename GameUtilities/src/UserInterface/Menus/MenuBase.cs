/*
 * Shared base for the menus, owning the flat item list, the menu position, the selector sprite,
 * the select and cancel sound keys and the layer depth. The constructor loads the pointer sheet
 * through the ContentManager and wraps it in a Selector. Subclasses supply GetHighlightedItem and
 * call UpdateInput. On Accept, UpdateInput plays the select sound for an active highlighted item
 * and the cancel sound otherwise. Update forwards each frame to every item.
 */
using System.Collections.Generic;
using GameUtilities.Input;
using GameUtilities.Sound;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GameUtilities.UserInterface.Menus
{
    public abstract class MenuBase : Screen
    {
        /// <summary>
        /// Selector offsets, one per highlighted entry, filled by subclasses before drawing.
        /// </summary>
        protected List<Vector2> notHighlightedSelectorRelativePositions =
            new List<Vector2>();
        /// <summary>
        /// Items in insertion order. Subclasses add through AddMenuItem so each item gets the
        /// menu's depth.
        /// </summary>
        protected List<IMenuItem> menuItems = new List<IMenuItem>();
        protected Vector2 position;
        protected Selector selector;
        protected bool isMultipleSelectableByInputCommand;
        private string cancelSound = "MenuCancel";
        private string selectSound = "MenuSelect";
        /// <summary>
        /// Offset of the first item from position in Menu1DColumn.
        /// </summary>
        private Vector2 innerMenuMargins = new Vector2(15, 10);
        private float layerDepth = 0.2f;

        public MenuBase(
            ContentManager content, InputLibrary inputLibrary, SoundManager soundManager)
            :
            base(inputLibrary, soundManager)
        {
            SetSelectorSprite(content.Load<Texture2D>("UserInterface/PointerSheet"));
        }

        public abstract IMenuItem GetHighlightedItem
        {
            get;
        }

        public bool IsSelectorDrawnWhenInactive
        {
            get;
            set;
        }

        public virtual Vector2 Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }

        public byte SelectorAlpha
        {
            get
            {
                return selector.Alpha;
            }
            set
            {
                selector.Alpha = value;
            }
        }

        /// <summary>
        /// Pushes the depth to the selector and to every item already added; items added later get
        /// it through AddMenuItem.
        /// </summary>
        public virtual float LayerDepth
        {
            get
            {
                return layerDepth;
            }
            set
            {
                layerDepth = value;
                selector.LayerDepth = value;
                for (int i = 0; i < menuItems.Count; i ++)
                {
                    menuItems[i].LayerDepth = value;
                }
            }
        }

        public Vector2 InnerMargins
        {
            get
            {
                return innerMenuMargins;
            }
            set
            {
                innerMenuMargins = value;
            }
        }

        /// <summary>
        /// Replaces the Selector, so alpha and depth set earlier are lost; the new one starts at
        /// depth 0.1.
        /// </summary>
        public void SetSelectorSprite(Texture2D selectorSprite)
        {
            selector = new Selector(selectorSprite);
        }

        public void SetCancelSound(string soundKey)
        {
            cancelSound = soundKey;
        }

        /// <summary>
        /// A null key, set through SetCancelSound, silences the sound instead of passing null to
        /// the SoundManager.
        /// </summary>
        public void PlayCancelSound()
        {
            if (cancelSound == null)
            { 
                return;
            }
            soundManager.PlaySound(cancelSound);
        }

        public void PlaySelectSound()
        {
            if (selectSound == null)
            {
                return;
            }
            soundManager.PlaySound(selectSound);
        }

        public void SetSelectSound(string soundName)
        {
            selectSound = soundName;
        }

        public void AllowMultipleSelections()
        {
            isMultipleSelectableByInputCommand = true;
        }

        public void DisAllowMultipleSelections()
        {
            isMultipleSelectableByInputCommand = false;
        }

        public void DeActivateMenu()
        {
            transition.ForceInactive();
        }

        public int GetMenuItemsCount()
        {
            return menuItems.Count;
        }

        public virtual void ClearItems()
        {
            menuItems.Clear();
        }

        public virtual void ClearSelectedItems()
        {
        }

        public virtual void ResetHighlightedItems()
        {
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            for (int i = 0; i < menuItems.Count; i ++)
            {
                menuItems[i].Update(gameTime);
            }
        }

        /// <summary>
        /// Only chooses a sound and leaves selecting to the subclass. A null highlighted item
        /// counts as a cancel.
        /// </summary>
        public virtual void UpdateInput()
        {
            if (inputLibrary.CheckForCommandPressed(InputCommands.Accept))
            {
                IMenuItem currentItem = GetHighlightedItem;
                if (currentItem == null)
                {
                    PlayCancelSound();
                    return;
                }
                if (currentItem.IsActive)
                {
                    PlaySelectSound();
                }
                else
                {
                    PlayCancelSound();
                }
            }
        }

        /// <summary>
        /// Gives the item the menu's current depth, so items added after a LayerDepth change match
        /// the others.
        /// </summary>
        protected void AddMenuItem(IMenuItem menuItem)
        {
            menuItem.LayerDepth = LayerDepth;
            menuItems.Add(menuItem);
        }
    }
}
