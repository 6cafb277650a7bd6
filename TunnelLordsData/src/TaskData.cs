/*
 * Describes tasks whose progress is tracked by per-key requirements. Each TaskRequirement pairs a
 * required count with a completed count. TaskData is complete only when every one of its
 * requirements reports complete. ResetTaskRequirements zeroes the progress so a task can start
 * over. Key and Repeats may be missing from the content, in which case they stay null and false.
 */
using System;

using Microsoft.Xna.Framework.Content;

namespace TunnelLordsData
{
    public class TaskRequirement
    {
        public string Key { get; set; }

        public int RequiredAmount { get; set; }

        public int CompletedAmount { get; set; }

        /// <summary>
        /// Computed on each read rather than stored. For example, required 5 with 3 completed gives
        /// 2.
        /// </summary>
        public int AmountRemaining 
        { 
            get
            {
                return RequiredAmount - CompletedAmount; 
            }
        }

        /// <summary>
        /// True only when the remainder is exactly 0, e.g. required 5 with 5 completed.
        /// </summary>
        public bool IsComplete
        {
            get { return AmountRemaining == 0; }
        }
    }

    public class TaskData
    {
        [ContentSerializer(Optional = true)]
        public String Key { get; set; }

        public String Title { get; set; }

        public String TileName { get; set; }

        [ContentSerializer(Optional = true)]
        public bool Repeats { get; set; }

        public TaskRequirement[] TaskRequirements { get; set; }        

        public string[] Prereqs { get; set; }

        public String Text { get; set; }

        /// <summary>
        /// After this call, each requirement's AmountRemaining equals its RequiredAmount. A null
        /// TaskRequirements array throws here.
        /// </summary>
        public void ResetTaskRequirements()
        {
            foreach (TaskRequirement requirement in this.TaskRequirements)
            {
                requirement.CompletedAmount = 0;
            }
        }

        /// <summary>
        /// An empty requirement array counts as complete, because the loop finds nothing to fail. A
        /// null array throws.
        /// </summary>
        public bool IsComplete
        {
            get
            {
                foreach (TaskRequirement requirement in this.TaskRequirements)
                {
                    if (!requirement.IsComplete)
                    {
                        return false;
                    }
                }

                return true;
            }
        }
    }
}
