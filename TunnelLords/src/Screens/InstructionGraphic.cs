/*
 * Draws an arrow sprite with a "Press <button>" label centred on it, and slides the pair downward
 * from a start point until it reaches a stop height. The button graphic follows the primary input
 * device: the keyboard gets the CTRL key image and any other device gets the controller A button.
 * A PrimaryInputChanged subscription swaps the image when the device changes.
 * SetStartAndStopPosition places the graphic; each Update then advances Y, and SetGraphicsPosition
 * re-centres the label on the arrow after every move.
 */
using GameUtilities.Input;
using GameUtilities.UserInterface;
using GameUtilities.UserInterface.Gauges;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TunnelLords.Screens
{
    class InstructionGraphic
    {
        #region Fields
        readonly ContentManager content;
        readonly StringWithGraphic stringWithGraphic = new StringWithGraphic();
        readonly StaticSprite arrow = new StaticSprite();
        /// <summary>
        /// Downward speed in pixels per second; at 60 updates a second each frame adds 300 × 1/60 =
        /// 5 pixels.
        /// </summary>
        readonly float pixelsPerSecond = 300;

        Vector2 initialPosition;
        Vector2 stopPosition;
        Vector2 currentPosition;
        #endregion

        #region Constructor
        public InstructionGraphic(ContentManager content, InputLibrary inputLibrary, SpriteFont font)
        {
            this.content = content;

            // Get the arrow.
            arrow.Initialize(content.Load<Texture2D>("Icons/Arrow"));

            // Create the string with graphic.
            stringWithGraphic.Font = font;
            stringWithGraphic.PreGraphicString = "Press ";
            // Picks the initial graphic now, since the event below fires only on later changes.
            ChangeInputDevice(inputLibrary.PrimaryInputDevice);

            // Register callbacks.
            inputLibrary.PrimaryInputChanged += ChangeInputDevice;
        }
        #endregion
               
        #region LayerDepth
        /// <summary>
        /// Draw depth.
        /// </summary>
        public float LayerDepth
        {
            get { return arrow.LayerDepth; }
            set 
            {
                // The label sits 0.02 below the arrow's depth, so the two never share a depth; the
                // getter reports the arrow's value.
                stringWithGraphic.LayerDepth = value - .02f;
                arrow.LayerDepth = value;
            }
        }
        #endregion
                                                
        #region Handle Input Changes
        void ChangeInputDevice(PrimaryInputChange primaryInputChange)
        {
            ChangeInputDevice(primaryInputChange.NewPrimaryInputDevice);
        }

        /// <summary>
        /// Every device other than Keyboard falls through to the controller texture.
        /// </summary>
        void ChangeInputDevice(InputDevice inputDevice)
        {
            if (inputDevice == InputDevice.Keyboard)
                stringWithGraphic.Graphic = content.Load<Texture2D>("UserInterface/KeyboardKeys/CTRLKey");
            else
                stringWithGraphic.Graphic = content.Load<Texture2D>("UserInterface/ControllerButtons/xboxControllerButtonA");                            
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns to the start given by the last SetStartAndStopPosition and keeps the stop
        /// position.
        /// </summary>
        public void Reset()
        {
            currentPosition = initialPosition;
            SetGraphicsPosition();
        }

        public void SetStartAndStopPosition(Vector2 startPosition, Vector2 stopPosition)
        {            
            this.stopPosition = stopPosition;
            this.currentPosition = startPosition;
            this.initialPosition = startPosition;
            SetGraphicsPosition();
        }

        public Rectangle ScreenRect
        {
            get { return arrow.ScreenRect; }
        }

        public void Update(GameTime gameTime)
        {
            // Only Y moves; X stays at the start X. Because of the clamp below, a stop above the
            // start snaps the graphic to the stop on the first update.
            currentPosition.Y += (float)gameTime.ElapsedGameTime.TotalSeconds * pixelsPerSecond;

            if (currentPosition.Y > this.stopPosition.Y)
                this.currentPosition.Y = this.stopPosition.Y;

            SetGraphicsPosition();
        }

        public void Draw(SpriteBatch batch)
        {                                 
            arrow.Draw(batch);
            stringWithGraphic.Draw(batch);            
        }

        void SetGraphicsPosition()
        {
            arrow.Position = currentPosition;
            // The arrow is moved first because the label is centred on the arrow's new rectangle.
            stringWithGraphic.Position = UIHelper.CenterObject(arrow.ScreenRect, stringWithGraphic.ScreenRect);
        }                
        #endregion
    }
}
