/*
 * Holds one history entry, either a point or a sync, and derives its display text and colors from
 * its flags and status through computed properties. IsPoint drives both the date label and the
 * border color, and IsSync is simply its inverse.
 */
using LanmeLia.Database.Entities;
using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;
using Microsoft.Maui.Graphics;
using System;

namespace LanmeLia.Views.Logging
{
    public class SyncHistoryData
    {
        public string UserName { get; set; }

        public string ActionName { get; set; }

        public string Notes { get; set; }

        public DateTime Date { get; set; }

        public ELogPointStatus Status { get; set; }

        public bool IsConnected { get; set; }

        /// <summary>
        /// Defaults to true, so a new entry counts as a point until it is set otherwise.
        /// </summary>
        public bool IsPoint { get; set; } = true;

        public bool IsLog { get; set; } = true;

        public bool StartLine { get; set; } = true;

        public bool EndLine { get; set; } = true;

        public bool IsStub { get; set; }

        public long Duration { get; set; }

        public string DurationDescription
        {
            // Integer division truncates the seconds, so 2500 gives "2500 ms - 2s".
            get { return $"{Duration} ms - {(int)Duration / 1000}s"; }
        }

        public Color BorderColor
        {
            // The checks run in order, so a stub is gray whatever its other flags, and a point
            // stays blue even when its status is not success; only non-point entries go red or
            // green by status.
            get
            {
                if (IsStub) { return Utils.GetAppColor(EAppColor.nMediumGray); }

                if (IsPoint) { return Utils.GetAppColor(EAppColor.nMainBlue); }

                if (Status != ELogPointStatus.Sucess) { return Utils.GetAppColor(EAppColor.nMainRed); }

                return Utils.GetAppColor(EAppColor.nLightGreen);
            }
        }

        public string DateDescription
        {
            get
            {
                if (!IsPoint) { return "Data da sincronização: "; }

                return "Data do ponto: ";
            }
        }

        public string StatusDescription
        {
            get { return Utils.GetEnumDescription(Status); }
        }

        public string ConnectionDescription
        {
            get
            {
                if (!IsConnected) { return "Offline"; }

                return "Online";
            }
        }

        public Color ConnectionColor
        {
            get
            {
                if (!IsConnected) { return Utils.GetAppColor(EAppColor.nMainRed); }

                return Utils.GetAppColor(EAppColor.nLightGreen);
            }
        }

        public bool IsSync
        {
            get { return !IsPoint; }
        }
    }
}
