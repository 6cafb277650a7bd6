/*
 * Fuel purchase screen built on ConsumablesScreen. Each TransitionIn rebuilds the three menu rows
 * with costs for filling the whole tank, half of it or a quarter of it. The costs use current fuel
 * and money and a per-unit price of 3 times the ship's FuelPurchaseMultiplier. Accept buys the
 * highlighted row and leaves the screen, and Cancel just leaves. Update returns early while
 * transitioning, so no purchase can start mid-transition.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface;
using GameUtilities.UserInterface.Menus;

namespace TunnelLords.Screens
{
    #region FuelScreen
    class FuelScreen : ConsumablesScreen
    {
        #region Constants
        private const float baseMultiplier = 3;
        #endregion

        #region Variables
        private readonly SpriteFont bodyFont;
        #endregion

        #region Constructors
        public FuelScreen( ContentManager content, InputLibrary inputLibrary, SoundManager soundManager,
                           SpriteFont titleFont, SpriteFont bodyFont )
            : base( content, inputLibrary, soundManager, titleFont, bodyFont, "Fuel Farm", content.Load<Texture2D>( "Icons/Fuel Nozzle" ) )
        {
            this.bodyFont = bodyFont;
        }
        #endregion

        #region Game Loop
        public override void TransitionIn()
        {
            setupMenu();
            base.TransitionIn();
        }

        public override void Update( GameTime gameTime )
        {
            base.Update( gameTime );

            if ( IsTransitioning )
                return;

            if ( inputLibrary.CheckForCommandPressed( InputCommands.Cancel ) )
                TransitionOut();

            if ( inputLibrary.CheckForCommandPressed( InputCommands.Accept ) )
                purchaseFuel();
        }

        public override void Draw( SpriteBatch batch )
        {
            base.Draw( batch );
        }
        #endregion

        #region Helper Methods
        private float fuelMultiplier()
        {
            return baseMultiplier * DrillshipInfo.FuelPurchaseMultiplier;
        }

        /// <summary>
        /// The cost of the selected fill is converted back to units at the current multiplier.
        /// </summary>
        private void purchaseFuel()
        {
            // Example with multiplier 3, MaxFuel 200 and 40% remaining: Fill Half Tank costs 60,
            // which converts to 20 units, so ChangeFuel receives 21 and ChangeMoney receives -60.
            // With fuel already at or above the chosen level, the cost is 0 and both calls receive
            // 0.
            int cost = getFuelCost( PercentSelected() );
            int amountPurchased = CalculatePurchasedAmount( cost, fuelMultiplier() );

            // The +1 makes sure a paid fill reaches the chosen level; nothing is given for free.
            DrillshipInfo.ChangeFuel( cost > 0 ? amountPurchased + 1 : 0 );
            DrillshipInfo.ChangeMoney( cost * -1 );

            setupMenu();

            // The sound follows the units bought, so a cost below the multiplier truncates to 0
            // units and plays Error.
            if ( amountPurchased > 0 )
                soundManager.PlaySound( "Refuel" );
            else
                soundManager.PlaySound( "Error" );

            TransitionOut();
        }

        private void setupMenu()
        {
            var menuItems = new TextMenuItem[3];

            // Rows must stay in this order because PercentSelected maps rows 0, 1 and 2 to 1, 0.5
            // and 0.25.
            var itemCost = UIHelper.FormatInt( getFuelCost( 1 ) );
            menuItems[0] = new TextMenuItem( "Fill Tank ($" + itemCost + ")", bodyFont );

            itemCost = UIHelper.FormatInt( getFuelCost( .5f ) );
            menuItems[1] = new TextMenuItem( "Fill Half Tank ($" + itemCost + ")", bodyFont );

            itemCost = UIHelper.FormatInt( getFuelCost( .25f ) );
            menuItems[2] = new TextMenuItem( "Fill Quarter Tank ($" + itemCost + ")", bodyFont );

            InitializeMenu( menuItems );
        }

        private int getFuelCost( float percentFuel )
        {
            return GetPurchaseCost( percentFuel, fuelMultiplier(), DrillshipInfo.MaxFuel, DrillshipInfo.PercentFuelRemaining );
        }
        #endregion
    }
    #endregion
}
