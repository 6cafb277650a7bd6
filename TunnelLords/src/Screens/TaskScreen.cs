/*
 * Shows one task's title, text and resource requirements, and lets the player contribute money and
 * minerals from the drillship toward it. SetTaskData fills the paragraph, builds a five-column
 * requirements table from the drillship's stock and picks the menu items. ChangeDrillship must
 * have supplied the drillship first whenever the task has requirements, because each table row
 * reads its stock. Contributing moves as much of each remaining requirement as the drillship holds
 * and rebuilds the table. Once the task reports complete, the menu becomes a single "Objective
 * Cleared!" item, which closes the screen after a two-second timer or on Accept.
 */
using System.Linq;
using GameUtilities.Sound;
using GameUtilities.Input;
using GameUtilities.UserInterface;
using GameUtilities.UserInterface.Menus;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using TunnelLords.Drillship;
using TunnelLordsData;
using GameUtilities;

namespace TunnelLords.Screens
{
    internal class TaskScreen : ScreenWithParagraph
    {
        /// <summary>
        /// Serves both as the menu text shown after completion and as the value Update checks to
        /// start the auto-close timer.
        /// </summary>
        private const string objectiveCleared = @"Objective Cleared!";

        /// <summary>
        /// Counts the two seconds set in the constructor; TransitionIn resets it, so each opening
        /// starts the count again.
        /// </summary>
        private readonly Timer objectiveCompleteTimer = new Timer();

        /// <summary>
        /// Five columns: stock held, resource name, amount contributed, a "/" separator and amount
        /// needed.
        /// </summary>
        private readonly StringTable requirementsTable = new StringTable(5);

        private readonly Menu1DColumn submitMenu;

        private readonly SpriteFont titleFont;

        private DrillshipStateInfo drillshipStateInfo;

        private TaskData taskData;

        public TaskScreen(ContentManager content, InputLibrary inputLibrary, SoundManager soundManager, SpriteFont titleFont,
            SpriteFont bodyFont, float textDisplaySpeed)
            : base(content, inputLibrary, soundManager, titleFont, bodyFont, textDisplaySpeed)
        {
            // Menu sounds are cleared because handleMenuInput and contribute play their own
            // sounds.
            submitMenu = new Menu1DColumn(content, inputLibrary, soundManager);
            submitMenu.SetCancelSound(null);
            submitMenu.SetSelectSound(null);
            this.titleFont = titleFont;
            requirementsTable.DataFont = bodyFont;
            objectiveCompleteTimer.WaitTime = 2.0f;
        }

        public override float LayerDepth
        {
            set
            {
                base.LayerDepth = value;
                submitMenu.LayerDepth = value;
                requirementsTable.LayerDepth = value;
            }
        }

        public override Vector2 Position
        {
            // The table is centered in a 200-pixel band starting 250 pixels below the screen top,
            // and the menu in the bottom 150 pixels; both use ScreenRect after base.Position has
            // updated it.
            set
            {
                base.Position = value;
                var stringTableSpace = new Rectangle(ScreenRect.X, ScreenRect.Y + 250, ScreenRect.Width, 200);

                requirementsTable.Position = UIHelper.CenterObject(
                    stringTableSpace,
                    new Rectangle(
                        stringTableSpace.X, stringTableSpace.Y, requirementsTable.TableWidth, requirementsTable.TableHeight));

                // requirementsTable is a field initializer and exists before the base constructor
                // runs, but submitMenu is assigned in this constructor body. It is therefore null
                // if this setter runs during base construction.
                if (submitMenu != null)
                {
                    var sumbitMenuSpace = new Rectangle(ScreenRect.X, ScreenRect.Bottom - 150, ScreenRect.Width, 150);

                    submitMenu.Position = UIHelper.CenterObject(sumbitMenuSpace, submitMenu.ScreenRectangle);
                }
            }
        }

        /// <summary>
        /// Returns null while no task is set.
        /// </summary>
        public string TaskKey
        {
            get
            {
                if (taskData == null)
                {
                    return null;
                }
                return taskData.Key;
            }
        }

        /// <summary>
        /// A null task clears the key but leaves the previous text, table and menu in place.
        /// </summary>
        public void SetTaskData(TaskData data)
        {
            taskData = data;
            if (data == null)
            {
                return;
            }

            ChangeText(data.Title, data.Text);
            setRequirementsTable();
            ForceParagraphComplete();

            // Tasks without requirements get only an "Okay" item; tasks with requirements get
            // "Contribute" and "Later".
            var userMayContribute = data.TaskRequirements.Length != 0;
            buildSelectionMenu(userMayContribute);
        }

        private void buildSelectionMenu(bool allowContribution)
        {
            submitMenu.ClearItems();

            if (allowContribution )
            {
                submitMenu.Add(new TextMenuItem(@"Contribute", titleFont));
                submitMenu.Add(new TextMenuItem(@"Later", titleFont));
            }
            else
            {
                submitMenu.Add(new TextMenuItem(@"Okay", titleFont));
            }
            submitMenu.SetToFirstIndex();
        }

        public void ChangeDrillship(DrillshipStateInfo drillshipStateInfo)
        {
            this.drillshipStateInfo = drillshipStateInfo;
        }

        public override void TransitionIn()
        {
            base.TransitionIn();
            objectiveCompleteTimer.Reset();
        }

        /// <summary>
        /// Cancel closes the screen whatever item is highlighted. Accept goes to handleMenuInput,
        /// which closes the screen for every item except "Contribute".
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (inputLibrary.CheckForCommandPressed(InputCommands.Cancel))
            {
                TransitionOut();
            }
            else if (inputLibrary.CheckForCommandPressed(InputCommands.Accept))
            {
                handleMenuInput();
            }

            submitMenu.Update(gameTime);

            // Menu input and the auto-close timer run only while the screen is active. The timer
            // advances only while "Objective Cleared!" is highlighted, and after completion that
            // is the only item.
            if (IsActive)
            {
                submitMenu.UpdateInput();
                var selectedMenuItem = submitMenu.GetHighlightedItem as TextMenuItem;
                if (selectedMenuItem != null)
                {
                    if (selectedMenuItem.MenuCommand == objectiveCleared)
                    {
                        updateObjectiveComplete(gameTime);
                    }
                }
            }

            base.Update(gameTime);
        }

        private void updateObjectiveComplete(GameTime gameTime)
        {
            objectiveCompleteTimer.Update(gameTime);

            if (objectiveCompleteTimer.IsComplete)
            {
                TransitionOut();
            }
        }

        public override void Draw(SpriteBatch batch)
        {
            base.Draw(batch);
            submitMenu.Draw(batch);
            requirementsTable.Draw(batch);
        }

        /// <summary>
        /// "Later", "Okay" and "Objective Cleared!" all take the else branch and close the screen
        /// with the select sound.
        /// </summary>
        private void handleMenuInput()
        {
            var textMenuItem = submitMenu.GetHighlightedItem as TextMenuItem;
            if (textMenuItem.MenuCommand  == "Contribute")
            {
                submitMenu.ClearSelectedItems();
                contribute();
            }
            else
            {
                soundManager.PlaySound("MenuSelect");
                TransitionOut();
            }
        }

        /// <summary>
        /// A contribution that moves nothing, such as having no money and none of the needed
        /// minerals, plays "Error" instead of "MenuSelect". Completion is checked in either case.
        /// </summary>
        private void contribute()
        {
            var amountReduced = attemptFulfillTaskData();

            if (amountReduced != 0)
            {
                soundManager.PlaySound("MenuSelect");
            }
            else
            {
                soundManager.PlaySound("Error");
            }

            if (isTaskComplete)
            {
                submitMenu.ClearItems();
                submitMenu.Add(new TextMenuItem(objectiveCleared, titleFont));
                // Reassigning Position reruns the override setter, so the menu, now holding one
                // item, is centered again in its band; the getter comes from the base class.
                Position = Position;
                // The "LaunchRocket" task skips the construction sound and the vibration.
                if (taskData.Key != @"LaunchRocket")
                {
                    soundManager.PlaySound("Construction");
                    inputLibrary.ActivateVibration(2.0f, 0.15f);
                }
            }
        }

        /// <summary>
        /// The table is rebuilt from scratch on each call, so after a contribution it shows current
        /// stock. Row 0 is the header with column 3 left blank, and requirement i goes in row i +
        /// 1. With no requirements the table stays empty and CalcCellDimensions is not called.
        /// </summary>
        private void setRequirementsTable()
        {
            requirementsTable.ClearAllData();
            if (taskData.TaskRequirements.Length == 0)
            {
                return;
            }
            requirementsTable.AddData(0, 0, @"In Storage");
            requirementsTable.AddData(0, 1, @"Resource");
            requirementsTable.AddData(0, 2, @"Contributed");
            requirementsTable.AddData(0, 4, @"Needed");

            for (var i = 0; i < taskData.TaskRequirements.Length; i++)
            {
                var row = i + 1;
                var requirement = taskData.TaskRequirements[i];
                setRequirementsTableRow(requirement, row);
            }

            requirementsTable.CalcCellDimensions();
        }

        private void setRequirementsTableRow(TaskRequirement requirement, int row)
        {
            requirementsTable.AddData(row, 1, requirement.Key);
            requirementsTable.AddData(row, 3, "/");

            // A "Money" requirement reads the drillship's money and gets a "$" prefix; every other
            // key is looked up as a mineral.
            if (requirement.Key == "Money")
            {
                requirementsTable.AddData(row, 0, "$" + UIHelper.FormatInt(drillshipStateInfo.Money));
                requirementsTable.AddData(row, 2, "$" + UIHelper.FormatInt(requirement.CompletedAmount));
                requirementsTable.AddData(row, 4, "$" + UIHelper.FormatInt(requirement.RequiredAmount));
            }
            else
            {
                var mineralAmount = drillshipStateInfo.MineralAmount(requirement.Key);
                var mineralDisplay = UIHelper.FormatInt(mineralAmount);
                requirementsTable.AddData(row, 0, mineralDisplay);
                requirementsTable.AddData(row, 2, UIHelper.FormatInt(requirement.CompletedAmount));
                requirementsTable.AddData(row, 4, UIHelper.FormatInt(requirement.RequiredAmount));
            }

        }

        private bool isTaskComplete
        {
            get
            {
                return taskData.IsComplete;
            }
        }

        /// <summary>
        /// Takes the smaller of the money held and the amount still needed, and subtracts it from
        /// the drillship. With 300 held and 500 remaining it takes 300 and leaves 0; with 800 held
        /// it takes 500 and leaves 300.
        /// </summary>
        private int reduceMoney(int taskAmountRemaining)
        {
            int amountTaken;
            if (drillshipStateInfo.Money >= taskAmountRemaining)
            {
                amountTaken = taskAmountRemaining;
            }
            else
            {
                amountTaken = drillshipStateInfo.Money;
            }
            drillshipStateInfo.ChangeMoney(-1 * amountTaken);

            return amountTaken;
        }

        /// <summary>
        /// Returns the total moved across all requirements, adding money and mineral amounts
        /// together; contribute only tests whether it is zero.
        /// </summary>
        private int attemptFulfillTaskData()
        {
            var amountTransfered = 0;
            foreach (var requirement in taskData.TaskRequirements)
            {
                int completenAmount;
                if (requirement.Key == "Money")
                {
                    completenAmount = reduceMoney(requirement.AmountRemaining);
                }
                else
                {
                    // Whatever ReduceMineralIfPossible returns is credited to the requirement as
                    // the amount taken.
                    completenAmount = drillshipStateInfo.ReduceMineralIfPossible(requirement.Key, requirement.AmountRemaining);
                }

                requirement.CompletedAmount += completenAmount;
                amountTransfered += completenAmount;
            }

            setRequirementsTable();

            return amountTransfered;
        }
    }
}
