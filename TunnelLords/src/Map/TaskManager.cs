/*
 * Tracks tasks tied to tile names in three sets: completed keys, open tasks, and unopened tasks
 * loaded from TaskData content. Asking for a task over the tiles the ship spans returns the open
 * task for the first matching tile. Failing that, it opens an unopened task whose prerequisites
 * are all completed and moves it to the open set. AttemptCompleteTask moves a finished,
 * non-repeating task from open to completed. The completed list and open dictionary passed in are
 * kept and exposed by reference, so callers see the same collections change.
 */
namespace TunnelLords.Map
{
    using System.Collections.Generic;

    using Microsoft.Xna.Framework.Content;

    using TunnelLordsData;

    internal class TaskManager
    {
        #region Fields

        private readonly List<string> completedTasks;

        private readonly Dictionary<string, TaskData> unopenTasks;

        private readonly Dictionary<string, TaskData> openTasks;

        #endregion

        #region Constructors and Destructors

        public TaskManager(ContentManager content, List<string> completedTasks, Dictionary<string, TaskData> openTasks)
        {
            // Null arguments are replaced by empty collections.
            if (completedTasks == null)
            {
                completedTasks = new List<string>();
            }

            if (openTasks == null)
            {
                openTasks = new Dictionary<string, TaskData>();
            }

            this.openTasks = openTasks;
            this.completedTasks = completedTasks;

            Dictionary<string, TaskData> allTasks = content.Load<Dictionary<string, TaskData>>("TaskData");
            this.unopenTasks = new Dictionary<string, TaskData>(allTasks.Count);
            // Each TaskData is given its dictionary key here, because later moves between the sets
            // use task.Key.
            this.addKeysToTaskDic(allTasks);
            this.addKeysToTaskDic(openTasks);

            // Only the loaded tasks have their requirements reset; open tasks passed in are not
            // reset here.
            foreach (KeyValuePair<string, TaskData> pair in allTasks)
            {
                pair.Value.ResetTaskRequirements();
                this.unopenTasks.Add(pair.Key, pair.Value);
            }

            // Pruning leaves the unopened set holding neither completed keys nor open keys.
            this.removeCompletedTasksFromUnopenTasks();
            this.removeOpenTasksFromUnopenTasks();
        }

        #endregion

        #region Public Properties

        public List<string> GetCompletedTasks
        {
            get
            {
                return this.completedTasks;
            }
        }

        public Dictionary<string, TaskData> GetOpenTasks
        {
            get
            {
                return this.openTasks;
            }
        }

        #endregion

        #region Public Methods and Operators

        public TaskData GetTask(List<Tile> tilesSpanned)
        {
            // Tiles are tried in list order, and the first tile with an open or newly openable
            // task wins. The fallback looks up a task for the tile name NoTaskAvailable the same
            // way, and can return null if none exists.
            foreach (Tile tile in tilesSpanned)
            {
                TaskData task = this.getTask(tile.Name);
                if (task != null)
                {
                    return task;
                }
            }

            return this.getTask("NoTaskAvailable");
        }

        public bool AttemptCompleteTask(string taskKey)
        {
            if (!this.openTasks.ContainsKey(taskKey))
            {
                return false;
            }

            // A repeating task is never moved to completed. It stays open, and this returns false
            // even when IsComplete is true.
            if (this.openTasks[taskKey].IsComplete && !this.openTasks[taskKey].Repeats)
            {
                this.completedTasks.Add(taskKey);
                this.openTasks.Remove(taskKey);
                return true;
            }

            return false;
        }

        #endregion

        #region Methods

        private TaskData getTask(string tileName)
        {
            foreach (KeyValuePair<string, TaskData> pair in this.openTasks)
            {
                if (pair.Value.TileName == tileName)
                {
                    return pair.Value;
                }
            }

            return this.assignNewTask(tileName);
        }

        private TaskData assignNewTask(string tileName)
        {
            // Moving the task out of the unopened set stops it from being offered twice.
            // Dictionary.Add throws if the key is already open.
            TaskData task = this.checkNewTaskAvailable(tileName);
            if (task != null)
            {
                this.unopenTasks.Remove(task.Key);
                this.openTasks.Add(task.Key, task);
            }

            return task;
        }

        private bool isTaskDataPrereqsMet(TaskData taskData)
        {
            foreach (string prereq in taskData.Prereqs)
            {
                if (!this.completedTasks.Contains(prereq))
                {
                    return false;
                }
            }

            return true;
        }

        private TaskData checkNewTaskAvailable(string tileName)
        {
            // When several unopened tasks share a tile name, the first eligible one in dictionary
            // enumeration order is returned.
            foreach (KeyValuePair<string, TaskData> pair in this.unopenTasks)
            {
                if (pair.Value.TileName == tileName && this.isTaskDataPrereqsMet(pair.Value))
                {
                    return pair.Value;
                }
            }

            return null;
        }

        private void addKeysToTaskDic(Dictionary<string, TaskData> taskDic)
        {
            foreach (KeyValuePair<string, TaskData> pair in taskDic)
            {
                pair.Value.Key = pair.Key;
            }
        }

        private void removeCompletedTasksFromUnopenTasks()
        {
            foreach (string taskKey in this.completedTasks)
            {
                if (this.unopenTasks.ContainsKey(taskKey))
                {
                    this.unopenTasks.Remove(taskKey);
                }
            }
        }

        private void removeOpenTasksFromUnopenTasks()
        {
            foreach (KeyValuePair<string, TaskData> pair in this.openTasks)
            {
                if (this.unopenTasks.ContainsKey(pair.Key))
                {
                    this.unopenTasks.Remove(pair.Key);
                }
            }
        }

        #endregion
    }
}
