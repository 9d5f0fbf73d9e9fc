/*
 * Collects history entries under one date, starting from an empty list made in the constructor;
 * Count and BorderColor read that list each time they are called.
 */
using LanmeLia.Database.Entities;
using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;
using Microsoft.Maui.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeLia.Views.Logging
{
    public class SyncHistoryGroup
    {
        public DateTime PointDate { get; set; }

        public List<SyncHistoryData> Updates { get; set; }

        public Color BorderColor
        {
            get
            {
                // Success wins over failure: one successful entry turns the group green even
                // beside bad requests, and an empty group, or one with neither status, falls
                // through to blue.
                if (Updates.Any(x => x.Status == ELogPointStatus.Sucess)) { return Utils.GetAppColor(EAppColor.nLightGreen); }

                if (Updates.Any(x => x.Status == ELogPointStatus.BadRequest)) { return Utils.GetAppColor(EAppColor.nMainRed); }

                return Utils.GetAppColor(EAppColor.nMainBlue);
            }
        }

        public int Count
        {
            get { return Updates.Count; }
        }

        public SyncHistoryGroup(DateTime pointDate)
        {
            PointDate = pointDate;
            Updates = new List<SyncHistoryData>();
        }
    }
}
