/*
 * Builds, lays out and draws the in-game heads-up display: depth and cash readouts, two command
 * hints, the temperature, fuel, health and cargo gauges, a signal tower, a guide arrow and a
 * radiation icon. The constructor loads every texture and font, registers the cargo gauge with the
 * shared gauge manager and subscribes to primary-input changes so the hint graphics follow the
 * active device. AddDrillshipState must supply a state before Update or SetWarnings runs, since
 * both read it without a check. Setting Position places each element relative to ones placed
 * before it, and Draw leaves the background to DrawHudBackground.
 */
using System.Collections.Generic;
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface;
using GameUtilities.UserInterface.Gauges;
using GameUtilities.UserInterface.Menus;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TunnelLords.Drillship;
using TunnelLordsData;

namespace TunnelLords.Screens
{
    class HudScreen : Screen
    {
        private readonly LabelAndValue depthValue = new LabelAndValue();
        private readonly LabelAndValue cashValue = new LabelAndValue();
        private readonly StringWithGraphic inventoryCommand = new StringWithGraphic();
        private readonly StringWithGraphic titleMenuCommand = new StringWithGraphic();
        private readonly StaticSprite hudBackground = new StaticSprite();
        private readonly StaticSprite hudLineCover = new StaticSprite();
        /// <summary>
        /// Child screen for warning messages; SetWarnings feeds it the list and Update moves it
        /// above the fuel gauge each frame.
        /// </summary>
        private readonly HudWarningScreen hudWarningScreen;
        private readonly StaticText metersText;

        /// <summary>
        /// Slides from above the screen down to the signal tower; it is updated and drawn only
        /// while DrawArrow is true and is reset whenever a new drillship state arrives.
        /// </summary>
        private readonly InstructionGraphic arrow;

        private readonly CircularGauge tempGauge;
        private readonly VerticalBarGauge fuelGauge;
        private readonly VerticalBarGauge healthGauge;
        private readonly HorizontalStretchGauge cargoGauge;
        private readonly SignalTowerRenderer signalTower;

        /// <summary>
        /// Kept so UpdateControllerInputType can load hint textures again after construction,
        /// whenever the input device changes.
        /// </summary>
        private readonly ContentManager content;

        private StaticSprite FuelAndHealthGaugeForeground;

        private StaticSprite radioactiveIcon;
        private readonly StaticSprite radiationBackground = new StaticSprite();

        /// <summary>
        /// Source of every value Update shows; it stays null until AddDrillshipState is called.
        /// </summary>
        private DrillshipStateInfo drillshipInfo;

        #region Initialization
        public HudScreen(GraphicsDevice graphicsDevice, ContentManager content, InputLibrary inputLibrary,
            SoundManager soundManager, SpriteFont bodyFont, SpriteFont titleFont,
            CargoGaugeManager cargoGaugeManager) : base (inputLibrary, soundManager)
        {
            this.content = content;

            signalTower = new SignalTowerRenderer(content);

            hudBackground.Initialize(content.Load<Texture2D>("UserInterface/Hud/HudBackground"));
            hudLineCover.Initialize(content.Load<Texture2D>("UserInterface/Hud/HudLineCover"));

            hudWarningScreen = new HudWarningScreen(inputLibrary, soundManager, bodyFont);

            cargoGauge = new HorizontalStretchGauge(content);
            cargoGauge.MaxItemsInList = 9;
            // The manager now holds this same gauge, so it is shared rather than owned by the HUD
            // alone.
            cargoGaugeManager.AddCargoGauge(cargoGauge);

            FuelAndHealthGaugeForeground = InitializeIcon(content,
                "UserInterface/Hud/FuelAndHealthGaugeForeground");
            radioactiveIcon = InitializeIcon(content, "Icons/RadiationSymbolWithGlow");

            // One font serves all readouts and hints, and FindDepthSpacing measures with it as
            // well, so the suffix placement matches the drawn digits.
            SpriteFont numberFont = content.Load<SpriteFont>("Fonts/HudNumberFont");
            depthValue.LabelFont = numberFont;
            depthValue.ValueFont = numberFont;
            depthValue.Label = "Depth: ";
            metersText = new StaticText(numberFont);
            metersText.Text = "m";

            cashValue.LabelFont = numberFont;
            cashValue.ValueFont = numberFont;
            cashValue.Label = "Cash: $";

            inventoryCommand.Font = numberFont;
            inventoryCommand.PostGraphicString = " Inventory";

            titleMenuCommand.Font = numberFont;
            titleMenuCommand.PostGraphicString = " Title Menu";

            // Sets the first pair of hint graphics; the event subscription at the end of the
            // constructor handles later changes.
            UpdateControllerInputType(inputLibrary.PrimaryInputDevice);

            tempGauge = new CircularGauge(
                    content.Load<Texture2D>("UserInterface/Hud/GaugeNeedle"),
                    content.Load<Texture2D>("UserInterface/Hud/Temp Gauge"));
            // This gauge is backwards because the end of the gauge represents 0 and the beginning of the gauge
            // represents max.
            tempGauge.MinGaugeRadians = MathHelper.PiOver2;
            tempGauge.MaxGaugeRadians = 5.933185f;
            tempGauge.WarningPercent = 90;
            tempGauge.CautionPercent = 80;
            // The temperature gauge flags high readings, while the fuel and health gauges below
            // use LowValue.
            tempGauge.GaugeWarningType = GaugeWarningType.HighValue;
            tempGauge.NeedleGaugeOffset = new Vector2(54, 53);

            fuelGauge = new VerticalBarGauge(null,
                content.Load<Texture2D>("UserInterface/Hud/LeftGaugeFill"));
            fuelGauge.WarningPercent = 90;
            fuelGauge.CautionPercent = 80;
            fuelGauge.GaugeWarningType = GaugeWarningType.LowValue;

            healthGauge = new VerticalBarGauge(null,
                content.Load<Texture2D>("UserInterface/Hud/LeftGaugeFill"));
            // Health copies fuel's thresholds here, and the CautionPercent and WarningPercent
            // setters keep the two equal afterwards.
            healthGauge.WarningPercent = fuelGauge.WarningPercent;
            healthGauge.CautionPercent = fuelGauge.CautionPercent;
            healthGauge.GaugeWarningType = GaugeWarningType.LowValue;

            arrow = new InstructionGraphic(content, inputLibrary, bodyFont);

            radiationBackground.Initialize(content.Load<Texture2D>(
                "UserInterface/Hud/Radiation Semicircle"));

            inputLibrary.PrimaryInputChanged += UpdateControllerInputType;
        }
        #endregion

        #region Properties

        #region Layer Depth
        /// <summary>
        /// The getter reports the background's depth. The setter spreads the value to every element
        /// with fixed offsets so gauge parts get distinct depths: radiation backing +.1,
        /// temperature +.2, gauge foreground +.3, fuel and health fill +.4, arrow -.2. The cargo
        /// gauge gets .5 whatever value is passed.
        /// </summary>
        public float LayerDepth
        {
            get { return hudBackground.LayerDepth; }
            set
            {
                hudBackground.LayerDepth = value;
                depthValue.LayerDepth = value;
                cashValue.LayerDepth = value;

                hudWarningScreen.LayerDepth = value;
                inventoryCommand.LayerDepth = value;
                titleMenuCommand.LayerDepth = value;
                tempGauge.LayerDepth = value + .2f;
                fuelGauge.LayerDepth = value + .4f;
                healthGauge.LayerDepth = value + .4f;
                cargoGauge.LayerDepth = .5f;
                FuelAndHealthGaugeForeground.LayerDepth = value + .3f;
                radiationBackground.LayerDepth = value + .1f;
                radioactiveIcon.LayerDepth = value;
                metersText.LayerDepth = value;
                hudLineCover.LayerDepth = value;
                signalTower.LayerDepth = value;
                arrow.LayerDepth = value - .2f;
            }
        }
        #endregion

        /// <summary>
        /// Order matters here: each element reads the ScreenRect of one set just before it, so the
        /// temperature gauge follows the inventory hint, the foreground follows the temperature
        /// gauge, fuel follows the foreground, health and the title-menu hint follow fuel, and the
        /// tower follows the inventory hint. Moving a line above the one it reads would use a stale
        /// rectangle.
        /// </summary>
        public Vector2 Position
        {
            get { return hudBackground.Position; }
            set
            {
                hudBackground.Position = value;
                hudLineCover.Position = value;

                depthValue.Position = new Vector2(value.X + 55, value.Y + 35);
                // Only a starting spot; ChangeDepth recomputes this position whenever the depth
                // changes.
                metersText.Position = new Vector2(depthValue.ValueString.Length *
                                                  depthValue.ValueFont.Spacing, depthValue.Position.Y);

                cashValue.Position = new Vector2(depthValue.Position.X, depthValue.ScreenRect.Bottom + 5);

                cargoGauge.Position = new Vector2(223, 65);
                inventoryCommand.Position = new Vector2(value.X + 340, depthValue.Position.Y - 15);

                tempGauge.Position = new Vector2(hudBackground.ScreenRect.Right - tempGauge.ScreenRect.Width - 196,
                    inventoryCommand.ScreenRect.Bottom - 9);

                FuelAndHealthGaugeForeground.Position = new Vector2(tempGauge.ScreenRect.Right - 12,
                    tempGauge.Position.Y + 4);

                fuelGauge.Position = new Vector2(FuelAndHealthGaugeForeground.Position.X,
                    FuelAndHealthGaugeForeground.Position.Y);
                healthGauge.Position = new Vector2(fuelGauge.ScreenRect.Right - 1, fuelGauge.Position.Y);
                titleMenuCommand.Position = new Vector2(
                    fuelGauge.ScreenRect.Left - titleMenuCommand.ScreenRect.Width - 90, inventoryCommand.Position.Y);

                signalTower.Position = new Vector2(inventoryCommand.ScreenRect.Left - signalTower.ScreenRect.Width - 88,
                    inventoryCommand.Position.Y + 38);

                // Arrow is supposed to point to the signal tower.
                float x = signalTower.Position.X - arrow.ScreenRect.Width + 10;
                // The arrow starts 200 pixels above the top of the screen and stops with its
                // vertical middle 20 pixels below the tower's top, its right edge 10 pixels past
                // the tower's left edge.
                arrow.SetStartAndStopPosition(new Vector2(x, -200), new Vector2(x,
                    signalTower.Position.Y - arrow.ScreenRect.Height / 2 + 20));

                radiationBackground.Position = new Vector2(healthGauge.ScreenRect.Right - 15,
                    healthGauge.ScreenRect.Bottom - radiationBackground.ScreenRect.Height);

                // Centred in the semicircle backing, then nudged 3 pixels down.
                radioactiveIcon.Position = UIHelper.CenterObject(radiationBackground.ScreenRect,
                    radioactiveIcon.ScreenRect);
                Vector2 radPos = radioactiveIcon.Position;
                radioactiveIcon.Position = new Vector2(radPos.X, radPos.Y + 3);
            }
        }

        /// <summary>
        /// Gates only the icon; the semicircle backing is drawn every frame.
        /// </summary>
        public bool ShowRadiationSymbol { get; set; }

        public bool DrawArrow { get; set; }

        public bool IsCommunicationActive
        {
            get { return signalTower.IsActive; }
            set { signalTower.IsActive = value; }
        }

        /// <summary>
        /// The three status properties report what the gauges derived from the percents set in the
        /// last Update.
        /// </summary>
        public GaugeStatus FuelStatus
        {
            get { return fuelGauge.GaugeStatus; }
        }

        public GaugeStatus HealthStatus
        {
            get { return healthGauge.GaugeStatus; }
        }

        public GaugeStatus TempStatus
        {
            get { return tempGauge.GaugeStatus; }
        }

        public bool IsCargoFull
        {
            get { return cargoGauge.IsGaugeFull; }
        }

        /// <summary>
        /// The getter reads the fuel gauge only; the setter changes fuel and health together and
        /// leaves the temperature gauge's thresholds alone.
        /// </summary>
        public float CautionPercent
        {
            get { return fuelGauge.CautionPercent; }
            set
            {
                fuelGauge.CautionPercent = value;
                healthGauge.CautionPercent = value;
            }
        }

        public float WarningPercent
        {
            get { return fuelGauge.WarningPercent; }
            set
            {
                fuelGauge.WarningPercent = value;
                healthGauge.WarningPercent = value;
            }
        }
        #endregion

        #region Methods
        public void RemoveAllSounds()
        {
            hudWarningScreen.RemoveAllWarningSounds();
        }

        /// <summary>
        /// Handler for the PrimaryInputChanged event subscribed in the constructor.
        /// </summary>
        public void UpdateControllerInputType(PrimaryInputChange primaryInputChange)
        {
            UpdateControllerInputType(primaryInputChange.NewPrimaryInputDevice);
        }

        /// <summary>
        /// The choice reads inputLibrary.PrimaryInputDevice rather than the argument: keyboard key
        /// images for the keyboard, controller button images for any other device. Textures are
        /// fetched through the content manager on each call.
        /// </summary>
        public void UpdateControllerInputType(InputDevice inputDevice)
        {
            if (inputLibrary.PrimaryInputDevice == InputDevice.Keyboard)
            {
                inventoryCommand.Graphic = content.Load<Texture2D>("UserInterface/KeyboardKeys/IKey");
                titleMenuCommand.Graphic = content.Load<Texture2D>("UserInterface/KeyboardKeys/ESCKey");
            }
            else
            {
                inventoryCommand.Graphic = content.Load<Texture2D>("UserInterface/ControllerButtons/xboxControllerButtonY");
                titleMenuCommand.Graphic = content.Load<Texture2D>("UserInterface/ControllerButtons/xboxControllerStart");
            }
        }

        /// <summary>
        /// Replacing the state also resets the arrow so its slide plays again.
        /// </summary>
        public void AddDrillshipState(DrillshipStateInfo drillshipStateInfo)
        {
            drillshipInfo = drillshipStateInfo;

            arrow.Reset();
        }

        /// <summary>
        /// Formats the depth without decimals, then moves the "m" suffix past the number. For depth
        /// 57 the spacing is the width of "Depth: 33 ", so the suffix sits at depthValue.X plus
        /// that width plus 3.
        /// </summary>
        public void ChangeDepth(GameTime gameTime, float depth)
        {
            depthValue.ValueString = UIHelper.FormatFloatNoDecimal(depth);
            int spacing = FindDepthSpacing(depth);
            metersText.Position = new Vector2(depthValue.Position.X + spacing + 3, depthValue.Position.Y);
        }

        /// <summary>
        /// Measures a sample string with the same digit count rather than the real text, so the
        /// suffix moves only when depth crosses 10, 100 or 1000. Every depth of 1000 or more uses
        /// the four-digit sample with a comma, and any negative depth uses the two-digit sample
        /// plus 6 pixels.
        /// </summary>
        private int FindDepthSpacing(float depth)
        {
            float spacing = 0;
            if (depth < 0)
                spacing = depthValue.ValueFont.MeasureString("Depth: 33 ").X + 6;
            else if (depth < 10)
                spacing = depthValue.ValueFont.MeasureString("Depth: 3 ").X;
            else if (depth < 100)
                spacing = depthValue.ValueFont.MeasureString("Depth: 33 ").X;
            else if (depth < 1000)
                spacing = depthValue.ValueFont.MeasureString("Depth: 333 ").X;
            else
                spacing = depthValue.ValueFont.MeasureString("Depth: 3,333 ").X;
            // The cast drops the fraction, keeping the suffix on whole pixels.
            return (int)spacing;
        }

        /// <summary>
        /// The dead flag lets the warning screen react to a destroyed drillship.
        /// </summary>
        public void SetWarnings(List<HudWarningData> warnings)
        {
            hudWarningScreen.SetWarnings(warnings, drillshipInfo.IsDead);
        }
        #endregion

        #region Update
        /// <summary>
        /// Updates the Hud screen
        /// </summary>
        /// <param name="gameTime">GameTime</param>
        public override void Update(GameTime gameTime)
        {
            cashValue.ValueString = UIHelper.FormatInt(drillshipInfo.Money);
            // Health and cargo already arrive as percents.
            healthGauge.PercentFilled = drillshipInfo.PercentHealthRemaining;
            cargoGauge.PercentFilled = drillshipInfo.PercentMaxCargo;

            hudWarningScreen.Update(gameTime);

            // Temperature and fuel are turned into percents here; for example 45 of a 60 maximum
            // gives 75, plotted on the reversed dial.
            tempGauge.PercentFilled = drillshipInfo.CurrentTemperature / drillshipInfo.MaxTemperature * 100;
            fuelGauge.PercentFilled = (drillshipInfo.CurrentFuel / drillshipInfo.MaxFuel) * 100;
            signalTower.Update(gameTime);
            if (DrawArrow)
                arrow.Update(gameTime);

            // Recomputed each frame from the warning screen's current size: centred on the fuel
            // gauge, shifted 20 pixels left, with its bottom 4 pixels above the gauge.
            hudWarningScreen.Position = new Vector2(UIHelper.CenterObject(fuelGauge.ScreenRect,
                hudWarningScreen.ScreenRect).X - 20, fuelGauge.Position.Y - hudWarningScreen.ScreenRect.Height - 4);

            base.Update(gameTime);
        }
        #endregion

        #region Draw
        /// <summary>
        /// Forces depth 0 over whatever the LayerDepth setter assigned. Draw never draws the
        /// background, so callers must call this separately.
        /// </summary>
        public void DrawHudBackground(SpriteBatch batch)
        {
            hudBackground.LayerDepth = 0;
            hudBackground.Draw(batch);
        }

        /// <summary>
        /// Draws the Hud to the screen
        /// </summary>
        /// <param name="batch">SpriteBatch</param>
        public override void Draw(SpriteBatch batch)
        {
            // The arrow and radiation icon depend on their flags; everything else, the radiation
            // backing included, is drawn on every call.
            depthValue.Draw(batch);
            metersText.Draw(batch);
            cashValue.Draw(batch);
            healthGauge.Draw(batch);
            cargoGauge.Draw(batch);
            FuelAndHealthGaugeForeground.Draw(batch);

            hudWarningScreen.Draw(batch);
            inventoryCommand.Draw(batch);

            tempGauge.Draw(batch);
            fuelGauge.Draw(batch);

            hudLineCover.Draw(batch);
            signalTower.Draw(batch);
            radiationBackground.Draw(batch);

            if (DrawArrow)
                arrow.Draw(batch);

            if (ShowRadiationSymbol)
                radioactiveIcon.Draw(batch);

            titleMenuCommand.Draw(batch);

            base.Draw(batch);
        }
        #endregion

        /// <summary>
        /// Shared helper that wraps a loaded texture in a new StaticSprite.
        /// </summary>
        private StaticSprite InitializeIcon(ContentManager content, string filename)
        {
            StaticSprite icon = new StaticSprite();
            icon.Initialize(content.Load<Texture2D>(filename));
            return icon;
        }
    }
}
