/*
 * Keeps the app's settings as typed static properties over a key-value preference store. Most
 * properties pair a key string with a default value. They read through AppPreferences.Get, passing
 * that default as the fallback, and write through AppPreferences.Set, so no value is cached in
 * memory. Two enum settings are stored as member names and parsed on each read; a third is stored
 * as an int and cast back. SettingsConstants gathers most key/default pairs in one dictionary.
 * Clear wipes the store but first saves a few values and writes them back afterwards.
 */
using LanmeLia.Models;

using LanmeLia.Helpers.Enums;
using static LanmeLia.WhiteLabelSettings;
namespace LanmeLia.Helpers
{
	/// <summary>
	/// All state lives in the preference store rather than in fields, so every read goes back to
	/// the store. Apart from the mutable DefaultTimeSpan, the only fields are constant keys and
	/// read-only defaults.
	/// </summary>
	public static class Settings
	{
		/// <summary>
		/// Being const, this value is copied into each place that uses it at compile time, so code
		/// built against an older value keeps that value until it is rebuilt.
		/// </summary>
		public const int TAP_DELAY = 3000;

		/// <summary>
		/// The default length of a period, one hour.
		/// </summary>
		public static TimeSpan DefaultTimeSpan = TimeSpan.FromHours(1);

		#region Setting Keys

		/// <summary>
		/// These strings are the names under which values are stored. Changing one leaves any value
		/// saved under the old name unread, and the property then returns its default. The public
		/// keys can be used with the store directly from outside this class; the private ones are
		/// reachable only through the properties here.
		/// </summary>
		private const string FirstRunKey = "first_run";
		private const string UserEmailKey = "user_email";
		private const string UserIdKey = "user_id";
		private const string UserTokenKey = "user_token";
		private const string UserRefreshTokenKey = "user_refresh_token";
		private const string UserTokenTypeKey = "user_type_token";
		private const string UserCrossTokenKey = "user_cross_token";
		private const string ContentSettingKey = "content_setting";
		private const string UserNameKey = "user_name";
		private const string UserOfficeNameKey = "user_officename";
		private const string UserAvatarKey = "user_avatar";
		private const string UserCompanyIdKey = "user_companyId";
		private const string UserCompanyNameKey = "user_companyname";
		private const string UserRoleKey = "user_role";
		private const string ModePointKey = "mode_poit";
		private const string CanRegisterPointDeviceKey = "register_point";
		private const string CanSignMirrorKey = "sign_mirror";
		private const string CanRegisterPointQrCodeKey = "register_qrcode";
		private const string CanSeeHoursBalanceKey = "cansee_balance";
		private const string CanSeeTeamInfosKey = "cansee_team";
		private const string NeedPhotoToRegisterInDeviceKey = "need_photo";
		private const string NeedPhotoToRegisterInQrCodeKey = "need_photo_qr";
		private const string CanRegisterPointOfflineKey = "can_register_offline";
		private const string DisplayChatKey = "can_show_chat";
		private const string DisplayOnboardingKey = "can_show_onboarding";
		private const string DisplayDocumentKey = "can_show_document";
		private const string DisplayRefundKey = "can_show_refund";
		private const string CanRegisterCheckinVisitKey = "can_register_checkinVisit";
		private const string CanShowCheckinKey = "can_show_checkin";
		private const string IsUsingSecundaryCameraKey = "is_usingsecundary_camera";
		private const string UserWorkshiftTypeKey = "user_workshift_type";
		private const string CanRegisterPointWithoutGpsKey = "can_register_no_gps";
		private const string IsUsingFacialRecognizeKey = "use_facial_recognize";
		private const string UserNpsStageKey = "user_nps_stage";
		private const string LastUpdateCheckKey = "last_update_check";
		private const string GpsAccurateKey = "gps_accurate";
		private const string HasPendingNoticeKey = "has_pending_notice";
		private const string SendNotifyToMeKey = "send_notify_tome";
		private const string UrlReportKey = "url_report";
		private const string UrlFlexKey = "url_flex";
		private const string UrlCoreKey = "url_core";
		private const string SecondaryCameraRotationKey = "secondary_camera_rotation";
		private const string SecondaryCameraFlipHorizontalKey = "secondary_camera_flip_h";
		private const string SecondaryCameraFlipVerticalKey = "secondary_camera_flip_v";
		private const string UseV3ThemeKey = "use_v3_theme";
		private const string UseV3AnimationKey = "use_v3_animations";
		private const string AppCameraTypeKey = "app_camera_type";
		private const string AppCameraDefaultReappliedKey = "app_camera_default_applied";
		private const string CustomCompanyImageUrlKey = "custom_company_image_key";
		private const string CustomCompanyColorKey = "custom_company_color_key";
		private const string EnableGlobalLogsKey = "global_logs_key";
		private const string UrlApiKey = "url_api";
		private const string UserMultipleLoginsKey = "multiple_login_key";
		public const string EnableFullLoggingKey = "full_logging";
		public const string HasNewNoticesKey = "new_notice_key";
		public const string DisplayOutOfRangePointsKey = "out_of_range_points";
		private const string ModuleTypeKey = "module_type";
		public const string ShowBenefitValuesKey = "show_beenfits";
		public const string ShowBenefitOnboardingKey = "show_beenfits_onboarding";
		public const string ShowFeedbackKey = "show_feedback";
		public const string ShowFeedbackNoticeKey = "show_feedback_notice";
		public const string AllowSyncKey = "allow_sync";
		public const string AllowSessionKey = "allow_session";
		public const string UseNewApiKey = "allow_new_api";
		public const string HasPointLocationKey = "has_point_location";
		public const string ShowRetrospectiveKey = "show_retrospective";
		private const string AppConnectionCheckTypeKey = "app_connection_check_type";
		public const string ShowRemoteWorkOptionsKey = "show_remote_work_options";
		public const string UseCameraInterfacesKey = "camera_interfaces";
		public const string ShowNewRequestedDocumentKey = "show_requested_document";
		private const string UseV4ThemeKey = "use_v4_theme";
		private const string UseSporadicPointsKey = "use_sporadic";
		private const string LastMoodKey = "last_mood";
		private const string NeedSelfieToRegisterSignatureKey = "need_selfie_signature";
		private const string NeedLocationToRegisterSignatureKey = "need_location_signature";
		private const string CanRegisterPointFaceRecognizeKey = "face_recognize";
		private const string CanRegisterPointFaceRecognizeInAppKey = "face_recognize_app";
		private const string AcceptedTermsOfUseKey = "eula_accepted";
		private const string CompanyRegionKey = "company_region";
		private const string LastUserLoginKey = "last_user_login";
		private const string EnableBiometryKey = "enable_biometry";
		private const string AskForBiometryOnLoginKey = "ask_biometry";
		private const string CompanyLocaleKey = "company_locale_key";

		#endregion

		#region Setting Constants

		/// <summary>
		/// These are static readonly rather than const, so the type initializer assigns them in the
		/// order written. SettingsConstants, declared further down, depends on every one of them
		/// already being set when its own initializer runs, so moving it above this block would
		/// fill it with nulls and zero values.
		/// </summary>
		static readonly bool FirstRunDefault = true;
		static readonly string UserEmailDefault = string.Empty;
		static readonly string UserIdDefault = "";
		static readonly string UserTokenDefault = "";
		static readonly string UserRefreshTokenDefault = "";
		static readonly string UserTokenTypeDefault = "";
		static readonly string UserCrossTokenDefault = "";
		static readonly string ContentSettingDefault = "";
		static readonly string UserNameDefault = string.Empty;
		static readonly string UserOfficeNameDefault = string.Empty;
		static readonly string UserAvatarDefault = string.Empty;
		static readonly string UserCompanyIdDefault = string.Empty;
		static readonly string UserCompanyNameDefault = string.Empty;

		/// <summary>
		/// The role is kept as a string, so callers compare it as text, not as a number.
		/// </summary>
		static readonly string UserRoleDefault = "1";


		static readonly bool UserModePointDefault = false;


		static readonly bool CanRegisterPointDefault = false;
		static readonly bool CanSignMirrorDefault = false;
		static readonly bool CanRegisterPointQrCodeDefault = false;

		static readonly bool CanSeeHoursBalanceDefault = false;
		static readonly bool CanSeeTeamInfosDefault = false;
		static readonly bool NeedPhotoToRegisterInDeviceKeyDefault = false;
		static readonly bool NeedPhotoToRegisterInQrCodeDefault = false;

		static readonly bool CanRegisterPointOfflineDefault = false;

		static readonly bool DisplayChatDefault = false;
		static readonly bool DisplayOnboardingDefault = false;
		static readonly bool DisplayDocumentDefault = false;
		static readonly bool DisplayRefundDefault = false;

		static readonly bool CanRegisterCheckinVisitDefault = false;
		static readonly bool CanShowCheckinDefault = false;
		static readonly bool IsUsingSecundaryCameraDefault = false;
		static readonly int UserWorkshiftTypeDefault = 0;
		static readonly bool CanRegisterPointWithoutGpsDefault = false;
		static readonly bool IsUsingFaceRecognizeDefault = false;
		static readonly int UserNpsStageDefault = 0;

		/// <summary>
		/// DateTime.Today is taken once, when the type is first initialized, and has Local kind.
		/// Until LastUpdateCheck is set, the getter keeps returning that date even if the app runs
		/// past midnight.
		/// </summary>
		static readonly DateTime LastUpdateCheckDefault = DateTime.Today;
		static readonly int GpsAccurateDefault = 3;
		/// <summary>
		/// A fixed past timestamp rather than DateTime.MinValue. The same value is used at 155, so
		/// both notice timestamps read back as equal until either is set.
		/// </summary>
		static readonly DateTime HasPendingNoticeDefault = new DateTime(2000, 10, 10, 10, 10, 10);

		static readonly DateTime SendNotifyToMeKeyDefault = new DateTime(2000, 10, 10, 10, 10, 10);

		static readonly string UrlReportDefault = "https://statements.example/api/";

		static readonly string UrlFlexDefault = "https://benefits-service.example/";
		static readonly string UrlCoreKeyDefault = "https://central.example/api/";

		static readonly int SecondaryCameraRotationDefault = 0;
		static readonly bool SecondaryCameraFlipHorizontalDefault = false;
		static readonly bool SecondaryCameraFlipVerticalDefault = false;

		static readonly bool UseV3ThemeDefault = true;
		static readonly bool UseV3AnimationDefault = true;

		/// <summary>
		/// Must match an EAppCameraType member name exactly, because AppCameraType parses it with
		/// case-sensitive Enum.Parse.
		/// </summary>
		static readonly string AppCameraTypeDefault = "Toolkit";

		static readonly bool AppCameraDefaultReappliedDefault = false;

		static readonly string CustomCompanyImageUrlDefault = "";
		/// <summary>
		/// A hex color kept as text; nothing here checks its format before storing or returning it.
		/// </summary>
		static readonly string CustomCompanyColorDefault = "#352DA5";
		static readonly bool EnableGlobalLogsDefault = false;
		static readonly bool UserMultipleLoginsDefault = false;
		static readonly bool EnableFullLoggingDefault = true;

		static readonly bool HasNewNoticesDefault = false;

		static readonly bool DisplayOutOfRangePointsDefault = false;

		/// <summary>
		/// Computed from the enum during type initialization. That way the default is always the
		/// current name of that member and stays parseable by ModuleType.
		/// </summary>
		static readonly string ModuleTypeDefault = EModuleType.LanmeLia.ToString();

		static readonly bool ShowBenefitValuesDefault = true;

		static readonly bool ShowBenefitOnboardingDefault = true;

		static readonly bool ShowFeedbackDefault = false;

		static readonly bool ShowFeedbackNoticeDefault = false;
		static readonly bool AllowSyncDefault = true;
		static readonly bool AllowSessionDefault = true;
		static readonly bool UseNewApiDefault = false;
		static readonly bool HasPointLocationDefault = false;
		static readonly bool ShowRetrospectiveDefault = false;

		static readonly string AppConnectionCheckTypeDefault = "Default";

		static readonly bool ShowRemoteWorkOptionsDefault = false;

		static readonly bool UseCameraInterfacesDefault = false;
		static readonly bool ShowNewRequestedDocumentDefault = false;


		static readonly bool UseV4ThemeDefault = true;


		static readonly bool UseSporadicPointsDefault = false;
		static readonly int LastMoodDefault = -1;

		static readonly bool NeedSelfieToRegisterSignatureDefault = false;
		static readonly bool NeedLocationToRegisterSignatureDefault = false;

		static readonly bool CanRegisterPointFaceRecognizeDefault = false;
		static readonly bool CanRegisterPointFaceRecognizeInAppDefault = false;

		static readonly bool AcceptedTermsOfUseDefault = false;

		static readonly string CompanyRegionDefault = "br";

		static readonly string LastUserLoginDefault = string.Empty;

		static readonly bool EnableBiometryDefault = false;
		static readonly bool AskForBiometryOnLoginDefault = true;

		/// <summary>
		/// Kept as an int because CompanyLocale stores the enum's numeric value. 0 becomes
		/// whichever ECompanyLocale member has that value, or an unnamed value if none does.
		/// </summary>
		static readonly int CompanyLocaleDefault = 0;

		static readonly string UrlApiDefault = "https://service.example/api/";
		#endregion

		/// <summary>
		/// An exact, case-sensitive string comparison with the stored API address. A value that
		/// differs only by letter case or a trailing slash reads as false. With nothing stored, it
		/// compares the API default.
		/// </summary>
		public static bool IsOnDev => DisplayUrlApi == "https://service-staging.example/api/";


		/// <summary>
		/// Wipes the store while carrying a handful of values across the wipe. It reads them into
		/// locals, clears, then writes them back. The reads must come before the clear, or the
		/// getters would hand back whatever the emptied store gives. Values not written back here,
		/// such as the tokens, user data, URLs and both biometry flags, are not carried over. The
		/// snapshot is read through the properties, which go through AppPreferences, while the wipe
		/// calls Preferences directly.
		/// </summary>
		public static void Clear()
		{
			var currentWhiteLabel = WhiteLabel;

			// The environment choice is kept outside this class, but it is saved before the wipe
			// and restored after it in the same way.
			var currentEnvironment = EnvironmentSettings.CurrentEnvironment;

			var firstRun = FirstRun;
			var enableGlobalLogs = EnableGlobalLogs;
			var acceptedTermsOfUse = AcceptedTermsOfUse;
			var lastUserLogin = LastUserLogin;

			// Between this call and the writes below, the saved values exist only in the locals
			// above.
			Preferences.Clear();

			// These are ordinary sets, so each restored value is written to the store again even
			// when it equals its default.
			WhiteLabel = currentWhiteLabel;

			FirstRun = firstRun;
			AcceptedTermsOfUse = acceptedTermsOfUse;
			EnableGlobalLogs = enableGlobalLogs; // Permite que mantenha as informações de LOG
			LastUserLogin = lastUserLogin;

			EnvironmentSettings.CurrentEnvironment = currentEnvironment;
		}

		#region Setting Properties

		/// <summary>
		/// Maps key strings to their defaults, boxed as object. An entry's runtime type (bool,
		/// string, int or DateTime) matches how that setting is read; the two name-stored enums
		/// appear here as strings. Most keys have an entry, but the camera-default-reapplied, both
		/// biometry and company-locale keys do not, and the indexer throws KeyNotFoundException for
		/// them. A repeated key in this initializer would throw during type initialization and make
		/// every member of Settings unusable. Only the field is readonly; the dictionary's contents
		/// can still be changed.
		/// </summary>
		public static readonly Dictionary<string, object> SettingsConstants = new Dictionary<string, object>
		{
			{ FirstRunKey, FirstRunDefault },
			{ UserEmailKey, UserEmailDefault },
			{ UserIdKey, UserIdDefault },
			{ UserTokenKey, UserTokenDefault },
			{ UserRefreshTokenKey, UserRefreshTokenDefault },
			{ UserTokenTypeKey, UserTokenTypeDefault },
			{ UserCrossTokenKey, UserCrossTokenDefault },
			{ ContentSettingKey , ContentSettingDefault },
			{ UserNameKey , UserNameDefault },
			{ UserOfficeNameKey , UserOfficeNameDefault},
			{ UserAvatarKey , UserAvatarDefault },
			{ UserCompanyIdKey, UserCompanyIdDefault},
			{ UserCompanyNameKey, UserCompanyNameDefault},
			{ UserRoleKey , UserRoleDefault},
			{ ModePointKey , UserModePointDefault },
			{ CanRegisterPointDeviceKey, CanRegisterPointDefault},
			{ CanSignMirrorKey, CanSignMirrorDefault},
			{ CanRegisterPointQrCodeKey, CanRegisterPointQrCodeDefault},
			{ CanSeeHoursBalanceKey, CanSeeHoursBalanceDefault},
			{ CanSeeTeamInfosKey, CanSeeTeamInfosDefault},
			{ NeedPhotoToRegisterInDeviceKey, NeedPhotoToRegisterInDeviceKeyDefault},
			{ NeedPhotoToRegisterInQrCodeKey, NeedPhotoToRegisterInQrCodeDefault },
			{ CanRegisterPointOfflineKey, CanRegisterPointOfflineDefault },
			{ DisplayChatKey, DisplayChatDefault },
			{ DisplayOnboardingKey, DisplayOnboardingDefault },
			{ DisplayDocumentKey, DisplayDocumentDefault },
			{ DisplayRefundKey, DisplayRefundDefault },
			{ CanRegisterCheckinVisitKey, CanRegisterCheckinVisitDefault },
			{ CanShowCheckinKey, CanShowCheckinDefault },
			{ IsUsingSecundaryCameraKey, IsUsingSecundaryCameraDefault },
			{ UserWorkshiftTypeKey, UserWorkshiftTypeDefault },
			{ CanRegisterPointWithoutGpsKey, CanRegisterPointWithoutGpsDefault },
			{ IsUsingFacialRecognizeKey, IsUsingFaceRecognizeDefault },
			{ UserNpsStageKey, UserNpsStageDefault },
			{ LastUpdateCheckKey, LastUpdateCheckDefault },
			{ GpsAccurateKey, GpsAccurateDefault },
			{ HasPendingNoticeKey, HasPendingNoticeDefault },
			{ SendNotifyToMeKey, SendNotifyToMeKeyDefault },
			{ UrlReportKey, UrlReportDefault },
			{ UrlFlexKey, UrlFlexDefault },
			{ UrlCoreKey , UrlCoreKeyDefault },
			{ SecondaryCameraRotationKey, SecondaryCameraRotationDefault },
			{ SecondaryCameraFlipHorizontalKey, SecondaryCameraFlipHorizontalDefault },
			{ SecondaryCameraFlipVerticalKey, SecondaryCameraFlipVerticalDefault },
			{ UseV3ThemeKey, UseV3ThemeDefault },
			{ UseV3AnimationKey, UseV3AnimationDefault },
			{ AppCameraTypeKey, AppCameraTypeDefault },
			{ CustomCompanyImageUrlKey, CustomCompanyImageUrlDefault },
			{ CustomCompanyColorKey, CustomCompanyColorDefault },
			{ EnableGlobalLogsKey, EnableGlobalLogsDefault },
			{ UrlApiKey, UrlApiDefault },
			{ UserMultipleLoginsKey, UserMultipleLoginsDefault },
			{ EnableFullLoggingKey, EnableFullLoggingDefault},
			{ HasNewNoticesKey, HasNewNoticesDefault},
			{ DisplayOutOfRangePointsKey, DisplayOutOfRangePointsDefault},
			{ ModuleTypeKey, ModuleTypeDefault},
			{ ShowBenefitValuesKey, ShowBenefitValuesDefault},
			{ ShowBenefitOnboardingKey, ShowBenefitOnboardingDefault},
			{ ShowFeedbackKey, ShowFeedbackDefault},
			{ ShowFeedbackNoticeKey, ShowFeedbackNoticeDefault},
			{ AllowSyncKey, AllowSyncDefault},
			{ AllowSessionKey, AllowSessionDefault},
			{ UseNewApiKey, UseNewApiDefault},
			{ HasPointLocationKey, HasPointLocationDefault},
			{ ShowRetrospectiveKey, ShowRetrospectiveDefault},
			{ AppConnectionCheckTypeKey, AppConnectionCheckTypeDefault},
			{ ShowRemoteWorkOptionsKey, ShowRemoteWorkOptionsDefault},
			{ UseCameraInterfacesKey, UseCameraInterfacesDefault},
			{ ShowNewRequestedDocumentKey , ShowNewRequestedDocumentDefault},
			{ UseV4ThemeKey, UseV4ThemeDefault },
			{ UseSporadicPointsKey, UseSporadicPointsDefault },
			{ LastMoodKey, LastMoodDefault },
			{ NeedSelfieToRegisterSignatureKey, NeedSelfieToRegisterSignatureDefault},
			{ NeedLocationToRegisterSignatureKey, NeedLocationToRegisterSignatureDefault},
			{ CanRegisterPointFaceRecognizeKey, CanRegisterPointFaceRecognizeDefault},
			{ CanRegisterPointFaceRecognizeInAppKey, CanRegisterPointFaceRecognizeInAppDefault},
			{ AcceptedTermsOfUseKey, AcceptedTermsOfUseDefault},
			{ CompanyRegionKey, CompanyRegionDefault },
			{ LastUserLoginKey, LastUserLoginDefault }
		};

		/// <summary>
		/// Defaults to true, so an empty store reads as a first run until this is set to false.
		/// Clear carries it over, so wiping settings does not bring back the first-run state.
		/// </summary>
		public static bool FirstRun
		{
			get => AppPreferences.Get(FirstRunKey, FirstRunDefault);
			set => AppPreferences.Set(FirstRunKey, value);
		}

		/// <summary>
		/// Stored as a plain int; the setter takes any value without a range check.
		/// </summary>
		public static int DisplayGpsAccurate
		{
			get => AppPreferences.Get(GpsAccurateKey, GpsAccurateDefault);
			set => AppPreferences.Set(GpsAccurateKey, value);
		}

		public static int DisplayUserNpsStage
		{
			get => AppPreferences.Get(UserNpsStageKey, UserNpsStageDefault);
			set => AppPreferences.Set(UserNpsStageKey, value);
		}

		/// <summary>
		/// This key and CanRegisterCheckinVisitKey are separate entries. Setting this flag leaves
		/// the check-in visit entry untouched, and no property here reads or writes that other key.
		/// </summary>
		public static bool DisplayShowCheckin
		{
			get => AppPreferences.Get(CanShowCheckinKey, CanShowCheckinDefault);
			set => AppPreferences.Set(CanShowCheckinKey, value);
		}

		public static bool DisplayIsUsingSecundaryCamera
		{
			get => AppPreferences.Get(IsUsingSecundaryCameraKey, IsUsingSecundaryCameraDefault);
			set => AppPreferences.Set(IsUsingSecundaryCameraKey, value);
		}

		public static int DisplayUserWorkShiftType
		{
			get => AppPreferences.Get(UserWorkshiftTypeKey, UserWorkshiftTypeDefault);
			set => AppPreferences.Set(UserWorkshiftTypeKey, value);
		}

		/// <summary>
		/// A DateTime rather than a flag. Until it is set, it returns the fixed past timestamp from
		/// the defaults.
		/// </summary>
		public static DateTime DisplayHasPendingNotice
		{
			get => AppPreferences.Get(HasPendingNoticeKey, HasPendingNoticeDefault);
			set => AppPreferences.Set(HasPendingNoticeKey, value);
		}
		public static DateTime DisplaySendNotifyToMe
		{
			get => AppPreferences.Get(SendNotifyToMeKey, SendNotifyToMeKeyDefault);
			set => AppPreferences.Set(SendNotifyToMeKey, value);
		}
		/// <summary>
		/// Defaults to false, so offline registration stays off until a value is stored. Clear does
		/// not restore it.
		/// </summary>
		public static bool DisplayCanRegisterPointOffline
		{
			get => AppPreferences.Get(CanRegisterPointOfflineKey, CanRegisterPointOfflineDefault);
			set => AppPreferences.Set(CanRegisterPointOfflineKey, value);
		}
		public static bool DisplayChat
		{
			get => AppPreferences.Get(DisplayChatKey, DisplayChatDefault);
			set => AppPreferences.Set(DisplayChatKey, value);
		}
		public static bool DisplayOnboarding
		{
			get => AppPreferences.Get(DisplayOnboardingKey, DisplayOnboardingDefault);
			set => AppPreferences.Set(DisplayOnboardingKey, value);
		}
		public static bool DisplayRefund
		{
			get => AppPreferences.Get(DisplayRefundKey, DisplayRefundDefault);
			set => AppPreferences.Set(DisplayRefundKey, value);
		}
		/// <summary>
		/// Independent of DisplayGpsAccurate; each has its own key, and setting one leaves the
		/// other as it was.
		/// </summary>
		public static bool DisplayCanRegisterPointWithoutGps
		{
			get => AppPreferences.Get(CanRegisterPointWithoutGpsKey, CanRegisterPointWithoutGpsDefault);
			set => AppPreferences.Set(CanRegisterPointWithoutGpsKey, value);
		}
		/// <summary>
		/// Stored under IsUsingFacialRecognizeKey. It is a separate value from
		/// CanRegisterPointFaceRecognize and CanRegisterPointFaceRecognizeInApp, which use their
		/// own keys.
		/// </summary>
		public static bool DisplayIsUsingFaceRecognize
		{
			get => AppPreferences.Get(IsUsingFacialRecognizeKey, IsUsingFaceRecognizeDefault);
			set => AppPreferences.Set(IsUsingFacialRecognizeKey, value);
		}
		/// <summary>
		/// IsOnDev compares against this value, so storing a different API address also changes
		/// what IsOnDev returns.
		/// </summary>
		public static string DisplayUrlApi
		{
			get => AppPreferences.Get(UrlApiKey, UrlApiDefault);
			set => AppPreferences.Set(UrlApiKey, value);
		}
		public static string DisplayFlexApi
		{
			get => AppPreferences.Get(UrlFlexKey, UrlFlexDefault);
			set => AppPreferences.Set(UrlFlexKey, value);
		}
		public static string DisplayUrlReport
		{
			get => AppPreferences.Get(UrlReportKey, UrlReportDefault);
			set => AppPreferences.Set(UrlReportKey, value);
		}
		public static string DisplayUrlCore
		{
			get => AppPreferences.Get(UrlCoreKey, UrlCoreKeyDefault);
			set => AppPreferences.Set(UrlCoreKey, value);
		}
		/// <summary>
		/// Returns the string default until a role is stored; callers get text, never a number.
		/// </summary>
		public static string DisplayUserRole
		{
			get => AppPreferences.Get(UserRoleKey, UserRoleDefault);
			set => AppPreferences.Set(UserRoleKey, value);
		}
		public static bool DisplayModePoint
		{
			get => AppPreferences.Get(ModePointKey, UserModePointDefault);
			set => AppPreferences.Set(ModePointKey, value);
		}

		/// <summary>
		/// The company id is stored as a string with an empty default, so an unset id reads as an
		/// empty string rather than null.
		/// </summary>
		public static string DisplayUserCompanyId
		{
			get => AppPreferences.Get(UserCompanyIdKey, UserCompanyIdDefault);
			set => AppPreferences.Set(UserCompanyIdKey, value);
		}
		public static string DisplayUserCompanyName
		{
			get => AppPreferences.Get(UserCompanyNameKey, UserCompanyNameDefault);
			set => AppPreferences.Set(UserCompanyNameKey, value);
		}
		public static string DisplayUserOfficeName
		{
			get => AppPreferences.Get(UserOfficeNameKey, UserOfficeNameDefault);
			set => AppPreferences.Set(UserOfficeNameKey, value);
		}
		public static string DisplayUserAvatar
		{
			get => AppPreferences.Get(UserAvatarKey, UserAvatarDefault);
			set => AppPreferences.Set(UserAvatarKey, value);
		}
		public static string DisplayUserId
		{
			get => AppPreferences.Get(UserIdKey, UserIdDefault);
			set => AppPreferences.Set(UserIdKey, value);
		}
		/// <summary>
		/// Token, refresh token, token type and cross token are four independent keys. Setting one
		/// leaves the other three unchanged, so a session update has to set each one it changes.
		/// None of them is carried across Clear.
		/// </summary>
		public static string DisplayUserToken
		{
			get => AppPreferences.Get(UserTokenKey, UserTokenDefault);
			set => AppPreferences.Set(UserTokenKey, value);
		}
		public static string DisplayUserRefreshToken
		{
			get => AppPreferences.Get(UserRefreshTokenKey, UserRefreshTokenDefault);
			set => AppPreferences.Set(UserRefreshTokenKey, value);
		}

		public static string DisplayUserTokenType
		{
			get => AppPreferences.Get(UserTokenTypeKey, UserTokenTypeDefault);
			set => AppPreferences.Set(UserTokenTypeKey, value);
		}

		public static string DisplayUserCrossToken
		{
			get => AppPreferences.Get(UserCrossTokenKey, UserCrossTokenDefault);
			set => AppPreferences.Set(UserCrossTokenKey, value);
		}

		/// <summary>
		/// A single string value with an empty default; no parsing or validation happens here.
		/// </summary>
		public static string DisplayContentSetting
		{
			get => AppPreferences.Get(ContentSettingKey, ContentSettingDefault);
			set => AppPreferences.Set(ContentSettingKey, value);
		}

		public static string DisplayUserName
		{
			get => AppPreferences.Get(UserNameKey, UserNameDefault);
			set => AppPreferences.Set(UserNameKey, value);
		}
		public static string DisplayUserEmail
		{
			get => AppPreferences.Get(UserEmailKey, UserEmailDefault);
			set => AppPreferences.Set(UserEmailKey, value);
		}
		public static bool DisplayCanRegisterPointDevice
		{
			get => AppPreferences.Get(CanRegisterPointDeviceKey, CanRegisterPointDefault);
			set => AppPreferences.Set(CanRegisterPointDeviceKey, value);
		}
		public static bool DisplayCanRegisterPointQrCode
		{
			get => AppPreferences.Get(CanRegisterPointQrCodeKey, CanRegisterPointQrCodeDefault);
			set => AppPreferences.Set(CanRegisterPointQrCodeKey, value);
		}

		/// <summary>
		/// Like the other permission-style flags in this class, this one defaults to false until a
		/// value is stored.
		/// </summary>
		public static bool DisplayCanSeeHoursBalance
		{
			get => AppPreferences.Get(CanSeeHoursBalanceKey, CanSeeHoursBalanceDefault);
			set => AppPreferences.Set(CanSeeHoursBalanceKey, value);
		}
		public static bool DisplayCanSeeTeamInfos
		{
			get => AppPreferences.Get(CanSeeTeamInfosKey, CanSeeTeamInfosDefault);
			set => AppPreferences.Set(CanSeeTeamInfosKey, value);
		}
		public static bool DisplayNeedPhotoRegisterInDevice
		{
			get => AppPreferences.Get(NeedPhotoToRegisterInDeviceKey, NeedPhotoToRegisterInDeviceKeyDefault);
			set => AppPreferences.Set(NeedPhotoToRegisterInDeviceKey, value);
		}
		public static bool DisplayNeedPhotoRegisterInQrCode
		{
			get => AppPreferences.Get(NeedPhotoToRegisterInQrCodeKey, NeedPhotoToRegisterInQrCodeDefault);
			set => AppPreferences.Set(NeedPhotoToRegisterInQrCodeKey, value);
		}


		public static bool DisplayDocument
		{
			get => AppPreferences.Get(DisplayDocumentKey, DisplayDocumentDefault);
			set => AppPreferences.Set(DisplayDocumentKey, value);
		}


		public static DateTime LastUpdateCheck
		{
			get => AppPreferences.Get(LastUpdateCheckKey, LastUpdateCheckDefault);
			set => AppPreferences.Set(LastUpdateCheckKey, value);
		}


		/// <summary>
		/// The setter stores any int without checking that it is one of the listed angles, so
		/// readers see exactly what was written.
		/// </summary>
		public static int SecondaryCameraRotation // 0, 90, 180, 270
		{
			get => AppPreferences.Get(SecondaryCameraRotationKey, SecondaryCameraRotationDefault);
			set => AppPreferences.Set(SecondaryCameraRotationKey, value);
		}
		/// <summary>
		/// The two flips and the rotation are three separate keys and can be combined in any way.
		/// </summary>
		public static bool SecondaryCameraFlipHorizontal
		{
			get => AppPreferences.Get(SecondaryCameraFlipHorizontalKey, SecondaryCameraFlipHorizontalDefault);
			set => AppPreferences.Set(SecondaryCameraFlipHorizontalKey, value);
		}
		public static bool SecondaryCameraFlipVertical
		{
			get => AppPreferences.Get(SecondaryCameraFlipVerticalKey, SecondaryCameraFlipVerticalDefault);
			set => AppPreferences.Set(SecondaryCameraFlipVerticalKey, value);
		}

		public static bool CanSignMirror
		{
			get => AppPreferences.Get(CanSignMirrorKey, CanSignMirrorDefault);
			set => AppPreferences.Set(CanSignMirrorKey, value);
		}

		/// <summary>
		/// Both this and UseV4Theme default to true and use separate keys; nothing here makes them
		/// exclusive of each other.
		/// </summary>
		public static bool UseV3Theme
		{
			get => AppPreferences.Get(UseV3ThemeKey, UseV3ThemeDefault);
			set => AppPreferences.Set(UseV3ThemeKey, value);
		}

		public static bool UseV3Animation
		{
			get => AppPreferences.Get(UseV3AnimationKey, UseV3AnimationDefault);
			set => AppPreferences.Set(UseV3AnimationKey, value);
		}

		/// <summary>
		/// Defaults to an empty string, so an unset image URL reads as empty rather than null.
		/// </summary>
		public static string CustomCompanyImageUrl
		{
			get => AppPreferences.Get(CustomCompanyImageUrlKey, CustomCompanyImageUrlDefault);
			set => AppPreferences.Set(CustomCompanyImageUrlKey, value);
		}

		public static string CustomCompanyColor
		{
			get => AppPreferences.Get(CustomCompanyColorKey, CustomCompanyColorDefault);
			set => AppPreferences.Set(CustomCompanyColorKey, value);
		}

		/// <summary>
		/// Stored as the member name and parsed on every read with case-sensitive Enum.Parse, which
		/// throws ArgumentException for a name that is not a member. Unlike most properties here,
		/// it reads and writes Preferences directly instead of AppPreferences.
		/// </summary>
		public static EAppCameraType AppCameraType
		{
			get
			{
				return (EAppCameraType)Enum.Parse(typeof(EAppCameraType), Preferences.Get(AppCameraTypeKey, AppCameraTypeDefault));
			}
			set
			{
				// value.ToString() gives the member name for a defined value. An undefined numeric
				// value is written as digits, which Enum.Parse also accepts, so it reads back as
				// that unnamed value.
				Preferences.Set(AppCameraTypeKey, value.ToString());
			}
		}

		public static bool AppCameraDefaultReapplied
		{
			get => AppPreferences.Get(AppCameraDefaultReappliedKey, AppCameraDefaultReappliedDefault);
			set => AppPreferences.Set(AppCameraDefaultReappliedKey, value);
		}

		/// <summary>
		/// Defaults to false, while EnableFullLogging defaults to true; the two flags use separate
		/// keys. Only this one is carried across Clear.
		/// </summary>
		public static bool EnableGlobalLogs
		{
			get => AppPreferences.Get(EnableGlobalLogsKey, EnableGlobalLogsDefault);
			set => AppPreferences.Set(EnableGlobalLogsKey, value);
		}

		public static bool UserMultipleLogins
		{
			get => AppPreferences.Get(UserMultipleLoginsKey, UserMultipleLoginsDefault);
			set => AppPreferences.Set(UserMultipleLoginsKey, value);
		}
		public static bool EnableFullLogging
		{
			get => AppPreferences.Get(EnableFullLoggingKey, EnableFullLoggingDefault);
			set => AppPreferences.Set(EnableFullLoggingKey, value);
		}
		/// <summary>
		/// The key is public, so code outside this class can reach this value with the same key
		/// string, and both routes share one stored value.
		/// </summary>
		public static bool DisplayNewNotice
		{
			get => AppPreferences.Get(HasNewNoticesKey, HasNewNoticesDefault);
			set => AppPreferences.Set(HasNewNoticesKey, value);
		}
		public static bool DisplayOutOfRangePoints
		{
			get => AppPreferences.Get(DisplayOutOfRangePointsKey, DisplayOutOfRangePointsDefault);
			set => AppPreferences.Set(DisplayOutOfRangePointsKey, value);
		}
		/// <summary>
		/// Uses the same name-based storage as AppCameraType. The default comes from
		/// EModuleType.LanmeLia, so it always parses. A stored name that is no longer a member
		/// makes this getter throw.
		/// </summary>
		public static EModuleType ModuleType
		{
			get
			{
				return (EModuleType)Enum.Parse(typeof(EModuleType), AppPreferences.Get(ModuleTypeKey, ModuleTypeDefault));
			}
			set
			{
				AppPreferences.Set(ModuleTypeKey, value.ToString());
			}
		}
		/// <summary>
		/// Defaults to true, like ShowBenefitOnboarding; both stay on until a false value is
		/// stored.
		/// </summary>
		public static bool ShowBenefitValues
		{
			get => AppPreferences.Get(ShowBenefitValuesKey, ShowBenefitValuesDefault);
			set => AppPreferences.Set(ShowBenefitValuesKey, value);
		}

		public static bool ShowBenefitOnboarding
		{
			get => AppPreferences.Get(ShowBenefitOnboardingKey, ShowBenefitOnboardingDefault);
			set => AppPreferences.Set(ShowBenefitOnboardingKey, value);
		}
		public static bool DisplayFeedback
		{
			get => AppPreferences.Get(ShowFeedbackKey, ShowFeedbackDefault);
			set => AppPreferences.Set(ShowFeedbackKey, value);
		}
		public static bool DisplayFeedbackNotice
		{
			get => AppPreferences.Get(ShowFeedbackNoticeKey, ShowFeedbackNoticeDefault);
			set => AppPreferences.Set(ShowFeedbackNoticeKey, value);
		}
		/// <summary>
		/// AllowSync and AllowSession both default to true and are stored independently.
		/// </summary>
		public static bool AllowSync
		{
			get => AppPreferences.Get(AllowSyncKey, AllowSyncDefault);
			set => AppPreferences.Set(AllowSyncKey, value);
		}
		public static bool AllowSession
		{
			get => AppPreferences.Get(AllowSessionKey, AllowSessionDefault);
			set => AppPreferences.Set(AllowSessionKey, value);
		}

		public static bool UseNewApi
		{
			get => AppPreferences.Get(UseNewApiKey, UseNewApiDefault);
			set => AppPreferences.Set(UseNewApiKey, value);
		}
		/// <summary>
		/// The property name differs from its key, HasPointLocationKey; search by the key when
		/// tracing where this value is stored.
		/// </summary>
		public static bool HasLocation
		{
			get => AppPreferences.Get(HasPointLocationKey, HasPointLocationDefault);
			set => AppPreferences.Set(HasPointLocationKey, value);
		}
		public static bool DisplayRetrospective
		{
			get => AppPreferences.Get(ShowRetrospectiveKey, ShowRetrospectiveDefault);
			set => AppPreferences.Set(ShowRetrospectiveKey, value);
		}

		/// <summary>
		/// Defaults to false; the key is public, so the option can be changed by key from outside
		/// this class.
		/// </summary>
		public static bool ShowRemoteWorkOptions
		{
			get => AppPreferences.Get(ShowRemoteWorkOptionsKey, ShowRemoteWorkOptionsDefault);
			set => AppPreferences.Set(ShowRemoteWorkOptionsKey, value);
		}

		public static bool UseCameraInterfaces
		{
			get => AppPreferences.Get(UseCameraInterfacesKey, UseCameraInterfacesDefault);
			set => AppPreferences.Set(UseCameraInterfacesKey, value);
		}
		public static bool ShowNewRequestedDocument
		{
			get => AppPreferences.Get(ShowNewRequestedDocumentKey, ShowNewRequestedDocumentDefault);
			set => AppPreferences.Set(ShowNewRequestedDocumentKey, value);
		}


		public static bool UseV4Theme
		{
			get => AppPreferences.Get(UseV4ThemeKey, UseV4ThemeDefault);
			set => AppPreferences.Set(UseV4ThemeKey, value);
		}

		public static int LastMood
		{
			get => AppPreferences.Get(LastMoodKey, LastMoodDefault);
			set => AppPreferences.Set(LastMoodKey, value);
		}

		/// <summary>
		/// Stored under UseSporadicPointsKey and defaults to false.
		/// </summary>
		public static bool UseSporadic
		{
			get => AppPreferences.Get(UseSporadicPointsKey, UseSporadicPointsDefault);
			set => AppPreferences.Set(UseSporadicPointsKey, value);
		}

		/// <summary>
		/// The selfie and location requirements for signatures are separate keys and can be set
		/// independently of each other.
		/// </summary>
		public static bool NeedSelfieToRegisterSignature
		{
			get => AppPreferences.Get(NeedSelfieToRegisterSignatureKey, NeedSelfieToRegisterSignatureDefault);
			set => AppPreferences.Set(NeedSelfieToRegisterSignatureKey, value);
		}
		public static bool NeedLocationToRegisterSignature
		{
			get => AppPreferences.Get(NeedLocationToRegisterSignatureKey, NeedLocationToRegisterSignatureDefault);
			set => AppPreferences.Set(NeedLocationToRegisterSignatureKey, value);
		}
		public static bool CanRegisterPointFaceRecognize
		{
			get => AppPreferences.Get(CanRegisterPointFaceRecognizeKey, CanRegisterPointFaceRecognizeDefault);
			set => AppPreferences.Set(CanRegisterPointFaceRecognizeKey, value);
		}
		public static bool CanRegisterPointFaceRecognizeInApp
		{
			get => AppPreferences.Get(CanRegisterPointFaceRecognizeInAppKey, CanRegisterPointFaceRecognizeInAppDefault);
			set => AppPreferences.Set(CanRegisterPointFaceRecognizeInAppKey, value);
		}

		/// <summary>
		/// Each ModuleType read parses the stored string again, so this can parse twice. It throws
		/// just as ModuleType does on a name that is not a member. It is true only for
		/// PelbeTecBeneflex and Both.
		/// </summary>
		public static bool HasBeneflex => ModuleType == EModuleType.PelbeTecBeneflex || ModuleType == EModuleType.Both;

		/// <summary>
		/// Carried across Clear, so an acceptance survives a wipe of the other settings.
		/// </summary>
		public static bool AcceptedTermsOfUse
		{
			get => AppPreferences.Get(AcceptedTermsOfUseKey, AcceptedTermsOfUseDefault);
			set => AppPreferences.Set(AcceptedTermsOfUseKey, value);
		}

		/// <summary>
		/// Stored and returned as plain text; nothing here normalizes case or checks the value.
		/// </summary>
		public static string CompanyRegion
		{
			get => AppPreferences.Get(CompanyRegionKey, CompanyRegionDefault);
			set => AppPreferences.Set(CompanyRegionKey, value);
		}

		/// <summary>
		/// Also carried across Clear, unlike the stored email and tokens.
		/// </summary>
		public static string LastUserLogin
		{
			get => AppPreferences.Get(LastUserLoginKey, LastUserLoginDefault);
			set => AppPreferences.Set(LastUserLoginKey, value);
		}

		/// <summary>
		/// Neither biometry flag has an entry in SettingsConstants, and Clear does not carry either
		/// of them over. AskForBiometryOnLogin starts as true, while this one starts as false.
		/// </summary>
		public static bool EnableBiometry
		{
			get => AppPreferences.Get(EnableBiometryKey, EnableBiometryDefault);
			set => AppPreferences.Set(EnableBiometryKey, value);
		}

		public static bool AskForBiometryOnLogin
		{
			get => AppPreferences.Get(AskForBiometryOnLoginKey, AskForBiometryOnLoginDefault);
			set => AppPreferences.Set(AskForBiometryOnLoginKey, value);
		}

		/// <summary>
		/// Stored as the enum's int value and cast back without validation. Unlike ModuleType, an
		/// unknown stored number gives an unnamed enum value instead of an exception.
		/// </summary>
		public static ECompanyLocale CompanyLocale
		{
			get => (ECompanyLocale)AppPreferences.Get(CompanyLocaleKey, CompanyLocaleDefault);
			set => AppPreferences.Set(CompanyLocaleKey, (int)value);
		}
		#endregion
	}
}
