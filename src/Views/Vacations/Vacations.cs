/*
 * Exposes localized strings for the vacation screens as static properties, each reading one key
 * from a lazily created ResourceManager. Every lookup passes the shared resourceCulture, so
 * setting Culture redirects all properties at once, while leaving it null follows the thread's
 * current UI culture. Nothing is cached except the manager itself, so each property read performs
 * a fresh lookup.
 */
namespace LanmeLia.Views.Vacations;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
public class Vacations {
    /// <summary>
    /// Built on the first ResourceManager read and reused for all later lookups; null until then.
    /// </summary>
    private static global::System.Resources.ResourceManager resourceMan;

    /// <summary>
    /// Null by default, which makes each GetString call use CurrentUICulture instead.
    /// </summary>
    private static global::System.Globalization.CultureInfo resourceCulture;

    /// <summary>
    /// Internal constructor keeps other assemblies from creating instances; every member is static.
    /// </summary>
    internal Vacations() {
    }

    /// <summary>
    ///  Returns the cached ResourceManager instance used by this class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Resources.ResourceManager ResourceManager {
        get {
            // Reference comparison sidesteps any operator overload; only a null field triggers
            // creation.
            if (object.ReferenceEquals(resourceMan, null)) {
                // The base name must equal the embedded resource's namespace-qualified name; if no
                // matching resources exist, GetString throws MissingManifestResourceException
                // rather than returning null.
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LanmeLia.Views.Vacations.Vacations", typeof(Vacations).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
    }

    /// <summary>
    ///  Overrides the current thread's CurrentUICulture property for all
    ///  resource lookups using this strongly typed resource class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Globalization.CultureInfo Culture {
        get {
            return resourceCulture;
        }
        // Because the field is static, assigning here changes every later property read on all
        // threads.
        set {
            resourceCulture = value;
        }
    }

    /// <summary>
    /// Each property uses its own name as the resource key; a key absent from the resources yields
    /// null, and a culture without it falls back to the neutral resources.
    /// </summary>
    public static string AbsenceType {
        get {
            return ResourceManager.GetString("AbsenceType", resourceCulture);
        }
    }

    public static string Actions {
        get {
            return ResourceManager.GetString("Actions", resourceCulture);
        }
    }

    public static string ApplyFilter {
        get {
            return ResourceManager.GetString("ApplyFilter", resourceCulture);
        }
    }

    public static string By {
        get {
            return ResourceManager.GetString("By", resourceCulture);
        }
    }

    public static string CancelRequest {
        get {
            return ResourceManager.GetString("CancelRequest", resourceCulture);
        }
    }

    public static string CancelVacationRequestConfirmation {
        get {
            return ResourceManager.GetString("CancelVacationRequestConfirmation", resourceCulture);
        }
    }

    public static string CurrentStatus {
        get {
            return ResourceManager.GetString("CurrentStatus", resourceCulture);
        }
    }

    public static string Duration {
        get {
            return ResourceManager.GetString("Duration", resourceCulture);
        }
    }

    public static string FilterByDate {
        get {
            return ResourceManager.GetString("FilterByDate", resourceCulture);
        }
    }

    public static string LeaveType {
        get {
            return ResourceManager.GetString("LeaveType", resourceCulture);
        }
    }

    /// <summary>
    /// Like every property here, this re-reads through ResourceManager on each access, so a changed
    /// Culture takes effect immediately.
    /// </summary>
    public static string LoadError {
        get {
            return ResourceManager.GetString("LoadError", resourceCulture);
        }
    }

    public static string NoRequestsFound {
        get {
            return ResourceManager.GetString("NoRequestsFound", resourceCulture);
        }
    }

    public static string NotifyEmployee {
        get {
            return ResourceManager.GetString("NotifyEmployee", resourceCulture);
        }
    }

    public static string NotProvided {
        get {
            return ResourceManager.GetString("NotProvided", resourceCulture);
        }
    }

    public static string Period {
        get {
            return ResourceManager.GetString("Period", resourceCulture);
        }
    }

    public static string Reason {
        get {
            return ResourceManager.GetString("Reason", resourceCulture);
        }
    }

    public static string RequestVacationOrLeave {
        get {
            return ResourceManager.GetString("RequestVacationOrLeave", resourceCulture);
        }
    }

    public static string RevokeApproval {
        get {
            return ResourceManager.GetString("RevokeApproval", resourceCulture);
        }
    }

    public static string VacationDetailPageTitle {
        get {
            return ResourceManager.GetString("VacationDetailPageTitle", resourceCulture);
        }
    }

    public static string VacationListPageTitle {
        get {
            return ResourceManager.GetString("VacationListPageTitle", resourceCulture);
        }
    }
}
