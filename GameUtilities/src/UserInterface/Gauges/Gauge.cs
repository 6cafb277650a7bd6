using Microsoft.Xna.Framework;

namespace GameUtilities.UserInterface.Gauges
{
    /// <summary>
    /// Holds a percentage clamped to 0 to 100 and derives a Normal, Caution or Warning status from
    /// it.
    /// </summary>
    public abstract class Gauge
    {
        private float percentFilled;
        private GaugeStatus gaugeStatus;
        private float cautionPercent = 25;//less than 25% is usually a cautionary value
        private float warningPercent = 10;//less than 10% is usually a warning value
        private GaugeWarningType warningType;

        #region Property

        /// <summary>
        /// The status of the gauge, this is based on the percent filled and
        /// the gauges caution and warning percentages.
        /// </summary>
        public GaugeStatus GaugeStatus
        {
            get
            {
                return gaugeStatus;
            }
        }

        /// <summary>
        /// The percentage at which this gauge reaches the caution status, should be between 0 and 100
        /// </summary>
        public float CautionPercent
        {
            set
            {
                cautionPercent = value;
            }
            get
            {
                return cautionPercent;
            }
        }

        /// <summary>
        /// The percentage at which this gauge reaches the warning status, should be between 0 and 100
        /// </summary>
        public float WarningPercent
        {
            set
            {
                warningPercent = value;
            }
            get
            {
                return warningPercent;
            }
        }

        /// <summary>
        /// Determines if the gauge is at maximum or full.
        /// </summary>
        public bool IsGaugeFull
        {
            get
            {
                // Exact float comparison; this is only true when the clamped value is exactly 100,
                // for instance after setting 100 or more.
                return percentFilled == 100;
            }
        }

        public GaugeWarningType GaugeWarningType
        {
            set
            {
                warningType = value;
            }
            get
            {
                return warningType;
            }
        }

        #endregion

        #region PercentFilled Property

        /// <summary>
        /// The percentage of which the gauge is currently filled at
        /// Should be between 0.0f and 100.0f, values outside are clamped
        /// </summary>
        public virtual float PercentFilled
        {
            set
            {
                // Clamped before the status check, so e.g. 150 becomes 100 and -5 becomes 0.
                percentFilled = MathHelper.Clamp(value, 0, 100);
                if (warningType == GameUtilities.UserInterface.Gauges.GaugeWarningType.LowValue)
                {
                    checkWarnForLowValue(percentFilled);
                }
                else
                {
                    checkWarnForHighValue(percentFilled);
                }
            }
            get
            {
                return percentFilled;
            }
        }
        #endregion

        #region Helper Functions
        private void checkWarnForLowValue(float percentFilled)
        {
            // Warning is checked first, so for low values WarningPercent is expected to be below
            // CautionPercent; with 10 and 25, 8% is Warning, 20% Caution and 25% Normal.
            if (percentFilled < warningPercent)
            {
                gaugeStatus = GaugeStatus.Warning;
                return;
            }
            if (percentFilled < cautionPercent)
            {
                gaugeStatus = GaugeStatus.Caution;
                return;
            }
            gaugeStatus = GaugeStatus.Normal;
        }

        private void checkWarnForHighValue(float percentFilled)
        {
            // For high values the order reverses, so WarningPercent is expected to be above
            // CautionPercent, and the comparisons are strict.
            if (percentFilled > warningPercent)
            {
                gaugeStatus = GaugeStatus.Warning;
                return;
            }
            if (percentFilled > cautionPercent)
            {
                gaugeStatus = GaugeStatus.Caution;
                return;
            }
            gaugeStatus = GaugeStatus.Normal;
        }
        #endregion
    }
}
