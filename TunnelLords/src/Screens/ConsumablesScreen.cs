/*
 * Base for in-game purchase screens: a one-column menu of purchase options, an icon centred to the
 * right of the menu and an optional discount line, all inside an 839 by 320 panel centred on the
 * design screen. Subclasses fill the menu with InitializeMenu, price each option with
 * GetPurchaseCost and turn a paid cost back into units with CalculatePurchasedAmount.
 * PercentSelected maps the highlighted row to the fraction being bought. Each Position assignment
 * redoes the children's layout, and LayerDepth is copied to each child. The menu animates every
 * frame but reads input only while the screen is active.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface;
using GameUtilities.UserInterface.Menus;
using System.Globalization;

namespace TunnelLords.Screens
{
    #region ConsumablesScreen
    class ConsumablesScreen : InGameMajorScreen
    {
        #region Variables

        private readonly StaticSprite icon = new StaticSprite();

        private readonly Menu1DColumn purchaseMenu;

        private readonly LabelAndValue discountLabel = new LabelAndValue();

        private readonly SpriteFont bodyFont;

        #endregion

        #region Constructors

        public ConsumablesScreen( ContentManager content, InputLibrary inputLibrary, SoundManager soundManager,
                                  SpriteFont titleFont, SpriteFont bodyFont, string titleText,  Texture2D iconTexture )
            : base( content, inputLibrary, soundManager, titleFont, bodyFont, titleText )
        {
            this.bodyFont = bodyFont;

            // Select and cancel sounds are turned off on the menu, so a purchase is heard only
            // through a sound the subclass plays, as FuelScreen does with Refuel or Error.
            purchaseMenu = new Menu1DColumn( content, inputLibrary, soundManager );
            purchaseMenu.SetSelectSound( null );
            purchaseMenu.SetCancelSound( null );

            const int desiredScreenWidth = 839;
            const int desiredScreenHeight = 320;
            ResizeScreen( desiredScreenWidth, desiredScreenHeight, ResizeType.OuterSize );

            icon.Initialize( iconTexture );

            discountLabel.LabelFont = bodyFont;
            discountLabel.ValueFont = bodyFont;
            discountLabel.Label = "Discount: ";

            // Position is assigned only after ResizeScreen because the centring and the child
            // layout in the Position setter read the resized ScreenRect.
            Position = UIHelper.CenterObject( new Rectangle( 0, 0, UIHelper.DesignScreenWidth, UIHelper.DesignScreenHeight ), ScreenRect );
        }

        #endregion

        #region Set Properties

        public override float LayerDepth
        {
            set
            {
                purchaseMenu.LayerDepth = value;
                icon.LayerDepth = value;
                discountLabel.LayerDepth = value;
                base.LayerDepth = value;
            }
        }

        public override Vector2 Position
        {
            set
            {
                base.Position = value;

                // Skips child layout while purchaseMenu is still unassigned, which is the case for
                // any Position set before the constructor body creates it.
                if ( purchaseMenu != null )
                {
                    purchaseMenu.Position = value + new Vector2( 105, 100 );

                    // The icon area runs from the menu's right edge to the panel's right edge and
                    // starts 30 pixels below the panel top; the icon is centred in that area.
                    var iconRect = new Rectangle( purchaseMenu.ScreenRectangle.Right, ScreenRect.Top + 30,
                                                  ScreenRect.Right - purchaseMenu.ScreenRectangle.Right, ScreenRect.Height );
                    icon.Position = UIHelper.CenterObject( iconRect, icon.ScreenRect );

                    discountLabel.Position = new Vector2( purchaseMenu.Position.X + 15, ScreenRect.Bottom - discountLabel.ScreenRect.Height - 25 );
                }
            }
        }

        public void SetDiscountAmount( float discountAmount )
        {
            // A multiplier of exactly 1 means no discount; the empty value also stops Draw from
            // showing the label.
            if ( discountAmount.Equals( 1 ) )
            {
                discountLabel.ValueString = "";
                return;
            }

            // The multiplier is the fraction still paid, so 0.75 shows as 25%; the number is
            // formatted with the current culture.
            discountLabel.ValueString = ( ( 1 - discountAmount ) * 100 ).ToString( CultureInfo.CurrentCulture ) + "%";
        }

        #endregion

        #region Game Loop

        public override void Update( GameTime gameTime )
        {
            purchaseMenu.Update( gameTime );

            if ( IsActive )
                purchaseMenu.UpdateInput();

            base.Update( gameTime );
        }

        public override void Draw( SpriteBatch batch )
        {
            base.Draw( batch );

            purchaseMenu.Draw( batch );
            icon.Draw( batch );

            if ( !String.IsNullOrEmpty( discountLabel.ValueString ) )
                discountLabel.Draw( batch );
        }

        #endregion

        #region Helper Methods

        protected float PercentSelected()
        {
            // Rows 0, 1 and 2 buy the whole maximum, half of it and a quarter of it; any other
            // index buys nothing. Subclasses must add their rows in that order.
            switch ( purchaseMenu.HighlightedItemIndex )
            {
                case 0:
                    return 1.0f;
                case 1:
                    return 0.5f;
                case 2:
                    return 0.25f;
                default:
                    return 0;
            }
        }

        protected void InitializeMenu( TextMenuItem[] menuItems )
        {
            purchaseMenu.ClearItems();

            foreach ( TextMenuItem menuItem in menuItems )
                purchaseMenu.Add( menuItem );
        }

        protected int CalculatePurchasedAmount( int purchaseCost, float multiplier )
        {
            // Truncates toward zero: a cost of 62 at multiplier 3 gives 20 units.
            return (int)(purchaseCost / multiplier);
        }

        protected int GetPurchaseCost( float percentSelected, float multiplier, int maxValue, float percentRemaining )
        {
            // percentRemaining is on a 0 to 100 scale, and only the part above what is already
            // held is charged. Example: 0.5 selected, 40 remaining, multiplier 3 and maxValue 200
            // give 50 - 40 = 10, so the cost is 3 * 200 * 10 / 100 = 60. With 50 or more remaining
            // the cost is 0.
            percentSelected *= 100;
            if ( percentSelected < percentRemaining )
                return 0;

            percentSelected -= percentRemaining;
            var cost = (int)(multiplier * maxValue * percentSelected / 100.0f);

            // The cost is capped at the money on hand, so the player buys only as much as they can
            // afford.
            if ( cost > DrillshipInfo.Money )
                cost = DrillshipInfo.Money;

            return cost;
        }

        #endregion
    }
    #endregion
}
