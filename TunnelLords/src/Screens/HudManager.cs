/*
 * Wraps a HudScreen and, once per frame, turns its gauge states into warning entries loaded from
 * content. Update pushes the radiation flag and depth to the screen, rebuilds the warning list
 * from the screen's cargo, health, fuel and temperature states, hands that list back, and then
 * lets the screen update. Drawing and the remaining members pass straight through to the screen.
 * The warning list is a single field that is cleared on each review, so the screen receives the
 * same list object every frame.
 */
using System.Collections.Generic;
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface.Gauges;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TunnelLords.Drillship;
using TunnelLordsData;

namespace TunnelLords.Screens
{
    class HudManager
    {
        /// <summary>
        /// Loaded from the "HudWarningData" asset and read by fixed keys in reviewWarnings; a key
        /// missing from the asset throws KeyNotFoundException there.
        /// </summary>
        readonly Dictionary<string, HudWarningData> warningDataDic;
        readonly HudScreen hudScreen;
        readonly CargoGaugeManager cargoGaugeManager;        
        /// <summary>
        /// Reused across frames instead of being reallocated; reviewWarnings clears and refills it.
        /// </summary>
        List<HudWarningData> qualifiedWarnings = new List<HudWarningData>();

        public HudManager(ContentManager content, GraphicsDevice graphicsDevice, InputLibrary inputLibrary, SoundManager soundManager, SpriteFont bodyFont, 
                          SpriteFont titleFont, CargoGaugeManager cargoGaugeManager)
        {
            this.cargoGaugeManager = cargoGaugeManager;
            warningDataDic = content.Load<Dictionary<string, HudWarningData>>("HudWarningData");
            hudScreen = new HudScreen(graphicsDevice, content, inputLibrary, soundManager, bodyFont, titleFont, cargoGaugeManager);
            hudScreen.Position = Vector2.Zero;
            hudScreen.LayerDepth = 0.5f;
            // Caution at 30 and warning at 10 are set on the screen together with its position and
            // depth, before any update runs.
            hudScreen.CautionPercent = 30;
            hudScreen.WarningPercent = 10;            
        }

        public bool IsCommunicationActive
        {
            get { return hudScreen.IsCommunicationActive; }
            set { hudScreen.IsCommunicationActive = value; }
        }

        public void SetDrillshipState(DrillshipStateInfo drillshipState)
        {
            hudScreen.AddDrillshipState(drillshipState);
        }

        public void RemoveAllSounds()
        {
            hudScreen.RemoveAllSounds();
        }

        public bool DrawArrow
        {
            get { return hudScreen.DrawArrow; }
            set { hudScreen.DrawArrow = value; }
        }

        public void Update(GameTime gameTime, float depth, bool radioactiveCargo)
        {
            hudScreen.ShowRadiationSymbol = radioactiveCargo;            
            // The screen gets this frame's depth before reviewWarnings reads its status
            // properties, and SetWarnings runs before hudScreen.Update, so the update sees the
            // list built this frame.
            hudScreen.ChangeDepth(gameTime, depth);            
            reviewWarnings();
            hudScreen.SetWarnings(qualifiedWarnings);
            hudScreen.Update(gameTime);            
        }

        public void Draw(SpriteBatch batch)
        {
            hudScreen.Draw(batch);
        }

        public void DrawHudBackground(SpriteBatch batch)
        {
            hudScreen.DrawHudBackground(batch);
        }

        /// <summary>
        /// Entries are added in a fixed order: cargo, health, fuel, temperature. Health and fuel
        /// add at most one entry each, and both temperature states share the caution entry. For
        /// example, full cargo with fuel at Warning gives [CargoFull, LowFuelWarning]. The method
        /// returns the same field it fills, and Update ignores the return value.
        /// </summary>
        List<HudWarningData> reviewWarnings()
        {
            qualifiedWarnings.Clear();                        

            // Handle cargo full warning.
            if (hudScreen.IsCargoFull)
                qualifiedWarnings.Add(warningDataDic["CargoFull"]);                
            
            // Handle low health warning.
            if (hudScreen.HealthStatus == GaugeStatus.Caution)
                qualifiedWarnings.Add(warningDataDic["LowHealthCaution"]);
            else if (hudScreen.HealthStatus == GaugeStatus.Warning)
                qualifiedWarnings.Add(warningDataDic["LowHealthWarning"]);

            // Handle low fuel warning.
            if (hudScreen.FuelStatus == GaugeStatus.Caution)
                qualifiedWarnings.Add(warningDataDic["LowFuelCaution"]);
            else if (hudScreen.FuelStatus == GaugeStatus.Warning)
                qualifiedWarnings.Add(warningDataDic["LowFuelWarning"]);

            // Handle high temp warning.
            if (hudScreen.TempStatus == GaugeStatus.Caution || hudScreen.TempStatus == GaugeStatus.Warning)
                qualifiedWarnings.Add(warningDataDic["HighTempCaution"]);            

            return qualifiedWarnings;
        }
    }
}
