using System;
using System.Collections.Generic;

namespace AuxiliaryLibrary.Settings
{
    /// <summary>What the program hands the library: its message texts, firmware folder and project name.</summary>
    public static partial class SettingsFile
    {
        /// <summary>Name of the default group, which users without a group belong to.</summary>
        public const string NO_GROUP = "No Group";

        public enum SubscriptionType { GetMSG, FirmwarePath, ProjectName }

        static readonly Dictionary<SubscriptionType, Delegate> Subscriptions = new Dictionary<SubscriptionType, Delegate>();

        public static void Subscribe(Delegate Method, SubscriptionType Type)
        {
            lock (Subscriptions)
                Subscriptions[Type] = Method;
        }

        static Delegate Subscription(SubscriptionType Type)
        {
            Delegate Method;
            lock (Subscriptions)
                Subscriptions.TryGetValue(Type, out Method);
            return Method;
        }

        /// <summary>The program's text for MSGCode, or MSGCode itself when nothing is subscribed.</summary>
        internal static string GetMSG(string MSGCode)
        {
            GetMSGDelegate Method = Subscription(SubscriptionType.GetMSG) as GetMSGDelegate;
            return Method != null ? Method(MSGCode) : MSGCode;
        }

        /// <summary>The program's project name, or null when nothing is subscribed.</summary>
        internal static string ProjectName
        {
            get
            {
                GetStringDelegate Method = Subscription(SubscriptionType.ProjectName) as GetStringDelegate;
                return Method != null ? Method() : null;
            }
        }
    }
}
