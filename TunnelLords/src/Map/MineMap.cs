/*
 * Runs one mine level: it owns the camera, movement, HUD, sound, mineral text and spaceship
 * helpers, and uses the base class's tile array. ChangeMap must be called before Update or Draw,
 * because it supplies the tiles, the drillship state and the bulletin manager that both methods
 * read. Each Update frame updates sound and communications, then the spaceship, movement,
 * environment and animation, then recentres the camera, resolves a drilled tile, and handles death
 * or input. Requests for other screens are made by setting GameScreenState. Game progress is
 * reported through GameEventOccurred.
 */
using System;
using System.Collections.Generic;
using GameUtilities;
using GameUtilities.Input;
using GameUtilities.Sound;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TunnelLords.Drillship;
using TunnelLords.Drillship.Movement;
using TunnelLords.Screens;
using TunnelLordsData;

namespace TunnelLords.Map
{
    internal class MineMap : MapBase
    {
        private readonly LocalAreaHelper localAreaHelper;
        private readonly Dictionary<string, TileData> tileDataDic;
        private readonly InputLibrary inputLibrary;
        private readonly DrillshipMoveManager moveManager;
        private readonly DrillshipDrawer drillshipDrawer;
        private readonly Camera camera;
        private readonly MusicManager musicManager;
        private readonly DrillshipEnvironmentHelper environmentHelper;
        private readonly SpaceshipManager spaceshipManager;
        private readonly DrillshipSoundManager drillshipSoundManager;
        private readonly HudManager hudManager;
        private readonly DebugDisplay debugDisplay;
        private readonly MineralText mineralText;
        /// <summary>
        /// Passed to the move manager as the depth limit for trial play.
        /// </summary>
        private readonly int trialEndDepth;
        /// <summary>
        /// Combined with the base IsDebugMode, this decides whether the debug overlay is drawn. It
        /// is always true here.
        /// </summary>
        private readonly bool drawDebugDisplay = true;
        private readonly SpriteRelativeToMapVertical starfield;
        private readonly TileDrillThroughRender drillThroughRender;
        /// <summary>
        /// Set by ChangeMap. It is null until then, so Update and the HUD methods must not run
        /// earlier.
        /// </summary>
        private DrillshipStateInfo drillshipStateInfo;
        private BulletinManager bulletinManager;
        /// <summary>
        /// Set on the first frame the drillship state reports death. It blocks input and movement,
        /// and together with the drawer's timer it drives the public IsDead.
        /// </summary>
        private bool isDead;

        /// <summary>
        /// Starts with a no-op handler, so raising the event never fails when nothing has
        /// subscribed.
        /// </summary>
        public event Action<GameEvent> GameEventOccurred = n => { };

        /// <summary>
        /// The map height passed to the base is the tile array length divided by the width. For
        /// example, 4000 tiles at width 40 gives 100 rows. The camera is built from the base's
        /// MapHeightInTiles, and the move manager is created before the sound manager and debug
        /// display that take it.
        /// </summary>
        public MineMap(GraphicsDevice graphicsDevice, ContentManager content, InputLibrary inputLibrary,
            MineMetaData mineData, Rectangle screenRect, SoundManager soundManager,
            MusicManager musicManager, SpriteFont bodyFont, SpriteFont titleFont,
            Dictionary<string, Mineral> mineralDic, bool isDebugMode, CargoGaugeManager cargoGaugeManager, int tileArrayLength)
            : base(content, isDebugMode, mineData.MapWidthInTiles, tileArrayLength / mineData.MapWidthInTiles, mineData.TownYLevel)
        {
            this.trialEndDepth = mineData.TrialEndDepth;
            this.spaceshipManager = new SpaceshipManager(content, musicManager, soundManager, inputLibrary);
            this.localAreaHelper = new LocalAreaHelper(mineData.TileWidth, mineData.TileHeight, mineData.DrillshipWidth, mineData.DrillshipHeight);
            this.inputLibrary = inputLibrary;
            this.musicManager = musicManager;
            this.tileDataDic = content.Load<Dictionary<string, TileData>>("TileData");
            this.camera = new Camera(screenRect, mineData.MapWidthInTiles, this.MapHeightInTiles, mineData.TileWidth, mineData.TileHeight);
            this.drillshipDrawer = new DrillshipDrawer(content);
            this.hudManager = new HudManager(content, graphicsDevice, inputLibrary, soundManager, bodyFont, titleFont, cargoGaugeManager);
            this.environmentHelper = new DrillshipEnvironmentHelper(inputLibrary, mineData.TownYLevel, mineralDic);
            this.moveManager = new DrillshipMoveManager(inputLibrary, this.localAreaHelper, this.trialEndDepth, mineData.DrillshipMinMapTile);
            this.drillshipSoundManager = new DrillshipSoundManager(soundManager, this.moveManager);
            this.debugDisplay = new DebugDisplay(bodyFont, this.moveManager, soundManager);
            this.mineralText = new MineralText(content);
            this.mineralText.LayerDepth = 0.35f;
            this.starfield = new SpriteRelativeToMapVertical(content, 0.755f);
            this.drillThroughRender = new TileDrillThroughRender(content, mineData.TileWidth, mineData.TileHeight, mineData.DrillshipWidth);
        }

        /// <summary>
        /// The camera takes the new rectangle's X and Y as its position; the next Update recentres
        /// it on the ship.
        /// </summary>
        public void ChangeScreenRect(Rectangle screenRect)
        {
            this.camera.SetScreenRectangle(screenRect);
        }

        /// <summary>
        /// Tiles must be assigned before GetLocalArea reads them. The ship's location must be reset
        /// before the camera is centred, so the view starts on the new start point. The HUD arrow
        /// is turned on only when the bulletin manager asks for the instruction graphic.
        /// </summary>
        public void ChangeMap(DrillshipStateInfo drillshipStateInfo, Point startPoint, BulletinManager bulletinManager, Tile[] tiles)
        {
            this.bulletinManager = bulletinManager;
            this.Tiles = tiles;
            this.drillshipStateInfo = drillshipStateInfo;
            this.hudManager.DrawArrow = false;
            this.isDead = false;
            if (this.bulletinManager.ShowInstructionGraphic)
            {
                this.hudManager.DrawArrow = true;   
            }
            moveManager.ResetLocation(GetLocalArea(startPoint));
            this.hudManager.SetDrillshipState(drillshipStateInfo);
            this.environmentHelper.SetDrillshipStateInfo(drillshipStateInfo);
            this.camera.SetCameraCenter(moveManager.Location, moveManager.PixelOffsetFromTile);
            this.GameWinning = false;
            this.GameWon = false;
            this.spaceshipManager.Reset();
        }

        public InGameScreenState GameScreenState { get; set; }

        public bool GameWon { get; set; }

        public bool GameWinning { get; set; }

        /// <summary>
        /// True only after death and once the drawer's destroyed-view timer has finished, so the
        /// death animation plays before the game is reported as over.
        /// </summary>
        public bool IsDead
        {
            get { return isDead && drillshipDrawer.DestroyedViewTimeOver; }
        }

        public BulletinData BulletinData { get; set; }

        public string CurrentTileName
        {
            get { return Tiles[FindIndex(this.CurrentLocation)].Name; }
        }

        public Point CurrentLocation
        {
            get { return moveManager.Location; }
        }

        /// <summary>
        /// RemoveMap sets Tiles to null, so this is false between levels.
        /// </summary>
        public bool IsMapLoaded
        {
            get { return this.Tiles != null; }
        }

        public void RemoveMap()
        {
            this.Tiles = null;
            this.isDead = false;
            this.GameWon = false;
            this.GameWinning = false;
            this.drillshipDrawer.Reset();
        }

        public void SetTrialMode(bool isTrialMode)
        {
            moveManager.SetTrialMode(isTrialMode);
        }

        public void ChangeTile(string tileKey, Point location)
        {
            ChangeTile(tileKey, FindIndex(location));
        }

        /// <summary>
        /// The key must exist in the loaded tile data, or the dictionary indexer throws
        /// KeyNotFoundException. Each call creates a new Tile rather than reusing one.
        /// </summary>
        public void ChangeTile(string tileKey, int index)
        {
            this.Tiles[index] = new Tile(this.tileDataDic[tileKey], this.Content);
        }

        public void AddRocket(Point startPosition)
        {
            spaceshipManager.AddRocket(startPosition);
        }

        /// <summary>
        /// Setting GameWinning makes Update follow the spaceship with the camera and stop
        /// environment updates, and makes Draw show the spaceship instead of the drillship.
        /// </summary>
        public void LaunchRocket(float takeoffWaitTime)
        {
            this.spaceshipManager.LaunchRocket(takeoffWaitTime);
            GameWinning = true;
            GameEventOccurred(new RocketLaunchedEvent());
        }

        /// <summary>
        /// Looks up each tile's TileData by its Name, in the same order as Tiles, so index i in the
        /// result matches index i of the map. Every tile name must be a key in the tile data.
        /// </summary>
        public TileData[] PrepareSaveData()
        {
            TileData[] data = new TileData[this.Tiles.Length];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = this.tileDataDic[this.Tiles[i].Name];
            }
            return data;
        }

        /// <summary>
        /// A dead ship turns communications off before the bulletin manager is updated with the
        /// ship's current row.
        /// </summary>
        private void updateCommunicationStatus(GameTime gameTime)
        {
            if (drillshipStateInfo.IsDead)
            {
                hudManager.IsCommunicationActive = false;
            }

            bulletinManager.Update(this.moveManager.Location.Y);
            // A dead ship stays out of communication even with a bulletin queued.
            if (!drillshipStateInfo.IsDead)
            {
                hudManager.IsCommunicationActive = bulletinManager.IsBulletinQueued;
            }
        }

        public void UpdateHud(GameTime gameTime)
        {
            hudManager.Update(gameTime, calculateDepth(), drillshipStateInfo.RadioactiveCargo);
        }

        /// <summary>
        /// Order matters: movement runs before the camera and drilling steps, so both use this
        /// frame's location. GameWon is set once the spaceship sequence reports it is complete.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            this.updateSound();
            this.updateCommunicationStatus(gameTime);
            this.spaceshipManager.Update(gameTime);
            if (this.spaceshipManager.IsComplete)
            {
                this.GameWon = true;
            }
            this.mineralText.Update(gameTime);
            drillshipStateInfo.Update(gameTime, this.calculateDepth());

            LocalArea newLocalArea = GetLocalArea(moveManager.Location);

            // Input is withheld while the ship is dead or the spaceship is active.
            bool allowInput = !isDead && !spaceshipManager.SpaceshipActive;

            moveManager.Update(gameTime, newLocalArea, allowInput, isDead);

            if (!(this.GameWinning || this.GameWon))
            {
                // Environment effects such as collisions and fuel stop once the rocket has
                // launched.
                this.environmentHelper.Update(gameTime, moveManager.DrillshipState, this.moveManager.Velocity, this.moveManager.Location, this.moveManager.IsDrillshipFlying, this.calculateDepth());
            }
            this.drillshipDrawer.Update(gameTime, this.moveManager.DrillshipState, this.moveManager.IsDrillshipFalling, this.moveManager.IsDrillshipFlying, this.isDead);
            if (this.GameWinning)
            {
                this.camera.SetCameraCenter(this.spaceshipManager.SpaceshipLocation, this.spaceshipManager.spaceshipPixelOffsetFromTile);
            }
            else
            {
                this.camera.SetCameraCenter(moveManager.Location, this.moveManager.PixelOffsetFromTile);
            }
            // When movement has put the ship's location on a Drillable tile, that tile is finished
            // this frame and replaced with an empty one.
            int drillshipTileIndex = this.FindIndex(this.moveManager.Location);
            if (this.Tiles[drillshipTileIndex].TileType == TileType.Drillable)
            {
                this.finishDrilling(drillshipTileIndex);
            }
            // updateDying runs every frame after death, but its one-time effects only fire on the
            // first call.
            if (this.drillshipStateInfo.IsDead)
            {
                this.updateDying();
            }
            else
            {
                this.updateInput();
            }
            this.checkForDemoScreen();

            // Fires on every frame while the ship stays on the deepest row it can reach, the one
            // above the map's solid bottom edge.
            if (moveManager.Location.Y >= this.MapHeightInTiles - 2)
            {
                GameEventOccurred(new MaxDepthReachedEvent());
            }
        }

        /// <summary>
        /// The isDead guard means the game-over track, vibration and HUD sound removal happen once.
        /// Setting isDead then blocks input and movement from the next frame on.
        /// </summary>
        private void updateDying()
        {
            if (!this.isDead)
            {
                if (!musicManager.Muted)
                {
                    this.musicManager.PlayTrack("GameOver", false);
                }
                inputLibrary.ActivateVibration(2.5f, .75f);
                this.hudManager.RemoveAllSounds();    
            }
            this.isDead = true;
        }

        /// <summary>
        /// The move manager's flag is cleared after it has been turned into a screen change, so the
        /// demo screen is requested only once per trigger.
        /// </summary>
        private void checkForDemoScreen()
        {
            if (moveManager.ShowDemoScreen)
            {
                GameScreenState = InGameScreenState.DemoScreen;
                this.moveManager.ShowDemoScreen = false;
            }
        }

        /// <summary>
        /// A tile in the "Mineral" group plays a sound and raises MineralMined every time. The
        /// floating text appears only when AddMineral returns true. Tile Damage is negated into a
        /// health change, so Damage 5 takes 5 health. The tile then becomes "EmptyAllAround" before
        /// its surroundings are rechecked.
        /// </summary>
        private void finishDrilling(int index)
        {
            if (this.Tiles[index].Group == "Mineral")
            {
                string mineralName = this.Tiles[index].Name;
                this.drillshipSoundManager.PlayFindMineralSound();
                GameEventOccurred(new MineralMined(mineralName));
                if (this.drillshipStateInfo.AddMineral(mineralName))
                {
                    this.mineralText.SetMineral(mineralName, this.moveManager.Location);
                }
            }
            if (this.Tiles[index].Damage != 0)
            {
                this.drillshipStateInfo.ChangeHealth(this.Tiles[index].Damage * -1);
                
                inputLibrary.ActivateVibration(.5f, .5f);
            }
            this.ChangeTile("EmptyAllAround", index);
            this.CheckEmptyTilesAroundIndex(index);
        }

        public void DrawHud(SpriteBatch batch)
        {
            this.hudManager.Draw(batch);
        }

        public void DrawHudBackground(SpriteBatch batch)
        {
            this.hudManager.DrawHudBackground(batch);
        }
        
        /// <summary>
        /// The spaceship and drillship are drawn before the tiles. Layering comes from each
        /// sprite's layer depth, not from call order.
        /// </summary>
        public void Draw(SpriteBatch batch)
        {
            if (this.IsDebugMode && this.drawDebugDisplay)
            {
                this.debugDisplay.Draw(batch);
            }
                
            this.mineralText.Draw(batch, this.camera.PositionOfTileOnScreen(this.mineralText.StartPosition));
            this.drawSpaceship(batch);
            Rectangle viewingTiles = this.camera.ScreenRectangleInTiles;

            this.starfield.Draw(batch, this.camera.TopLeftPositionInPixels.Y);

            // ScreenRectangleInTiles floors the start and the count, so 2 extra columns and 3
            // extra rows cover partly visible tiles. Example: camera X 50, 32px tiles, 800px wide
            // gives X=1 and Width=25, so x runs 1..27. The bounds checks skip columns and rows
            // past the map edge.
            for (int x = viewingTiles.X; x < viewingTiles.Width + viewingTiles.X + 2; x++)
            {
                if (x < this.camera.WidthInTiles)
                {
                    for (int y = viewingTiles.Y; y < viewingTiles.Height + viewingTiles.Y + 3; y++)
                    {
                        if (y < camera.HeightInTiles)
                        {
                            Point location = new Point(x, y);
                            this.Tiles[this.camera.FindIndex(location)].Draw(batch, this.camera.PositionOfTileOnScreen(location));
                        }
                    }
                }
            }
            // The direction comes from a flag that drillThroughRender set during the previous
            // frame's Draw. So once the overlay has passed its first threshold, the strip ahead is
            // emptied before this frame's overlay is drawn.
            Directions initialDirection = this.drillThroughRender.InitialDrillDirection(moveManager.DrillshipState);
            if (initialDirection != Directions.Center)
            {
                this.PlaceEmptyTileWhenDrilling(this.FindIndex(moveManager.Location), initialDirection);
            }
            this.drillThroughRender.Draw(batch, this.camera.PositionOfTileOnScreen(moveManager.Location), this.moveManager.PixelOffsetFromTile, this.moveManager.DrillshipState, this.isDead);
        }

        /// <summary>
        /// While winning, the spaceship is drawn at its moving location and the drillship is not
        /// drawn. Otherwise the drillship is drawn, and the spaceship sits at its start position,
        /// passed for both arguments.
        /// </summary>
        private void drawSpaceship(SpriteBatch batch)
        {
            Vector2 startPositionOffset = this.camera.PositionOfTileOnScreen(this.spaceshipManager.StartPosition);
            if (this.GameWinning)
            {
                Vector2 locationOffset = this.camera.PositionOfTileOnScreen(this.spaceshipManager.SpaceshipLocation) + this.spaceshipManager.spaceshipPixelOffsetFromTile;
                this.spaceshipManager.Draw(batch, locationOffset, startPositionOffset);
            }
            else
            {
                this.drawDrillship(batch);
                this.spaceshipManager.Draw(batch, startPositionOffset, startPositionOffset);
            }
        }

        private void drawDrillship(SpriteBatch batch)
        {
            Vector2 drillshipOffset = this.camera.PositionOfTileOnScreen(moveManager.Location) + moveManager.PixelOffsetFromTile;
            this.drillshipDrawer.Draw(batch, drillshipOffset, this.moveManager.DrillshipState, this.moveManager.IsDrillshipFalling, this.moveManager.IsDrillshipFlying, this.isDead);
        }

        /// <summary>
        /// Order of checks: a bulletin pick-up uses up the Accept press before building actions can
        /// see it, and the in-game menu cannot open mid-drill.
        /// </summary>
        private void updateInput()
        {
            if (this.spaceshipManager.SpaceshipActive)
            {
                return;
            }

            if (this.attemptCommsActivation())
            {
                return;
            }

            if (this.inputLibrary.CheckForCommandPressed(InputCommands.OpenInGameMenu))
            {
                if (this.moveManager.IsDrilling)
                {
                    return;
                }
                this.GameScreenState = InGameScreenState.InventoryScreen;
                this.ResetDrillshipSounds();
            }
            else if (this.inputLibrary.CheckForCommandPressed(InputCommands.Accept))
            {
                foreach (Tile tile in this.GetTilesSpanned())
                {
                    this.checkTileForAction(tile);
                }
            }
        }

        /// <summary>
        /// The ship's pixel offset can make it straddle more than one tile, so every tile it
        /// overlaps is returned and checked for an action.
        /// </summary>
        public List<Tile> GetTilesSpanned()
        {
            return this.localAreaHelper.GetTilesSpanned(GetLocalArea(moveManager.Location), moveManager.PixelOffsetFromTileInPoint);
        }

        /// <summary>
        /// A bulletin can be opened only when the ship is not drilling, is alive and has no
        /// bulletin already open, and one is queued. Opening it takes the data from the queue and
        /// hides the HUD arrow.
        /// </summary>
        private bool attemptCommsActivation()
        {
            if ((this.moveManager.IsDrilling) || (this.drillshipStateInfo.IsDead) || (this.BulletinData != null))
            {
                return false;
            }

            if (this.bulletinManager.IsBulletinQueued)
            {
                if (this.inputLibrary.CheckForCommandPressed(InputCommands.Accept))
                {
                    this.BulletinData = this.bulletinManager.PopBulletinData();
                    this.GameScreenState = InGameScreenState.BulletinScreen;
                    this.ResetDrillshipSounds();
                    this.hudManager.DrawArrow = false;
                    return true;
                }
            }

            return false;
        }

        public void ResetDrillshipSounds()
        {
            this.drillshipSoundManager.FadeSounds();
        }

        public void ResetDrillshipSoundsAndSpeed()
        {
            this.moveManager.ResetVelocity();
            this.ResetDrillshipSounds();
        }

        /// <summary>
        /// Tiles are checked in the order GetTilesSpanned returns them, so a later matching tile
        /// overwrites the screen chosen by an earlier one. Names not listed leave GameScreenState
        /// unchanged.
        /// </summary>
        private void checkTileForAction(Tile tile)
        {
            switch (tile.Name)
            {
                case "Smelter3":
                    GameScreenState = InGameScreenState.SellScreen;
                    this.ResetDrillshipSoundsAndSpeed();
                    break;
                case "House2":
                    GameScreenState = InGameScreenState.SaveScreen;
                    this.ResetDrillshipSoundsAndSpeed();
                    break;
                case "FuelFarm4":
                    GameScreenState = InGameScreenState.FuelFarmScreen;
                    this.ResetDrillshipSoundsAndSpeed();
                    break;
                case "Garage5":
                    GameScreenState = InGameScreenState.RepairScreen;
                    this.ResetDrillshipSoundsAndSpeed();
                    break;
                case "Garage7":
                case "NuclearPlant7":
                case "Lab7":
                case "Signpost":
                case "Spaceport7":
                    GameScreenState = InGameScreenState.TaskScreen;
                    this.ResetDrillshipSoundsAndSpeed();
                    break;
                case "Factory6":
                    GameScreenState = InGameScreenState.UpgradeScreen;
                    this.ResetDrillshipSoundsAndSpeed();
                    break;
            }
            // Velocity is reset whenever any screen is pending, including one set by an earlier
            // tile in the same Accept loop.
            if (this.GameScreenState != InGameScreenState.None)
            {
                this.moveManager.ResetVelocity();
            }
        }
        
        /// <summary>
        /// Depth is 10 units per row below the town, plus a tenth of the pixel offset, minus 3.
        /// Example: 5 rows below the town with offset Y 25 gives 50 + 2 - 3 = 49. At town level
        /// with no offset it gives -3.
        /// </summary>
        private int calculateDepth()
        {
            return (moveManager.Location.Y - this.TownLevel) * 10 + (int)moveManager.PixelOffsetFromTile.Y / 10 - 3;
        }

        private void updateSound()
        {
            this.drillshipSoundManager.Update(this.environmentHelper.DamagingCollisionOccured, moveManager.DrillingMagma);
        }

        public void CompleteBulletin()
        {
            GameEventOccurred(new BulletinCompletedEvent());
        }
    }
}
