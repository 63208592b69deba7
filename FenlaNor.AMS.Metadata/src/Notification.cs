/*
 * Wraps one RecordData laid out by NotificationMetadata so callers can work with typed properties
 * instead of raw field slots. An instance either builds a fresh record or adopts one that passes
 * validation, and every getter and setter then goes straight to that record through a
 * NotificationFieldIndex value cast to int. Create is a one-argument RecordData-to-Notification
 * method, the same shape that LockOrm.FindAll hands to ConvertAll through Lock.Create, and Clone
 * is built on it. Two static methods turn notification type and content type enum values into
 * display labels and read no instance state.
 */
using System;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata {
	/// <summary>
	/// A typed view over a single RecordData that follows NotificationMetadata. Each property reads
	/// or writes the field slot given by NotificationFieldIndex, so the enum and the metadata have
	/// to stay aligned.
	/// </summary>
	public sealed class Notification {
		/// <summary>
		/// The only state in the class. Because it is readonly, an instance stays tied to one
		/// record for its whole life, though the record's contents change whenever a setter runs.
		/// </summary>
		private readonly RecordData _data;

		public Notification() {
			// Each instance built this way gets its own new record laid out by the Notification
			// metadata, so nothing else shares it until RecordData is handed out.
			_data = new RecordData(NotificationMetadata.Invariant);
		}

		/// <summary>
		/// The supplied record is checked against the Notification metadata before it is adopted.
		/// It is stored without copying, so any change made through this object is visible to every
		/// other holder of the same RecordData.
		/// </summary>
		public Notification(RecordData data) {
			// Validation runs before the assignment, so if it throws, the constructor ends and no
			// Notification ever holds the rejected record.
			Utilities.ValidateRecordData(data, NotificationMetadata.Invariant);
			_data = data;
		}

		/// <summary>
		/// Its single RecordData parameter lets it be passed as a conversion delegate where a list
		/// of records has to become a list of Notification objects.
		/// </summary>
		public static Notification Create(RecordData data) {
			return new Notification(data);
		}

		/// <summary>
		/// This returns the very object held in _data, not a copy, so writes made through it show
		/// up in this instance's properties and the other way round.
		/// </summary>
		public RecordData RecordData {
			get { return _data; }
		}

		/// <summary>
		/// This clones the underlying record, so the new instance does not share storage with this
		/// one.
		/// </summary>
		public Notification Clone() {
			// Going through Create means the cloned record passes through the constructor and is
			// validated again before it is wrapped.
			return Create(_data.Clone());
		}

		/// <summary>
		/// Property names and enum member names don't always match, for example NotificationId uses
		/// fldNotification and RecipientId uses fldRecipient, so check the accessor itself when
		/// looking for which slot a property touches.
		/// </summary>
		public int NotificationId {
			get { return _data.GetInt32((int)NotificationFieldIndex.fldNotification); }
			set { _data.SetInt32((int)NotificationFieldIndex.fldNotification, value); }
		}

		public int Type {
			get { return _data.GetInt32((int)NotificationFieldIndex.fldType); }
			set { _data.SetInt32((int)NotificationFieldIndex.fldType, value); }
		}

		public int ItemId {
			get { return _data.GetInt32((int)NotificationFieldIndex.fldItemId); }
			set { _data.SetInt32((int)NotificationFieldIndex.fldItemId, value); }
		}

		public int RecipientId {
			get { return _data.GetInt32((int)NotificationFieldIndex.fldRecipient); }
			set { _data.SetInt32((int)NotificationFieldIndex.fldRecipient, value); }
		}

		public string Email {
			get { return _data.GetString((int)NotificationFieldIndex.fldEmail); }
			set { _data.SetString((int)NotificationFieldIndex.fldEmail, value); }
		}

		public string LastName {
			get { return _data.GetString((int)NotificationFieldIndex.fldLastName); }
			set { _data.SetString((int)NotificationFieldIndex.fldLastName, value); }
		}

		public string FirstName {
			get { return _data.GetString((int)NotificationFieldIndex.fldFirstName); }
			set { _data.SetString((int)NotificationFieldIndex.fldFirstName, value); }
		}

		/// <summary>
		/// The DateTime is read and written as it stands, and nothing in this class converts it to
		/// UTC or checks its Kind despite the name.
		/// </summary>
		public DateTime DateSentUtc {
			get { return _data.GetDateTime((int)NotificationFieldIndex.fldDateSentUTC); }
			set { _data.SetDateTime((int)NotificationFieldIndex.fldDateSentUTC, value); }
		}

		public int SenderId {
			get { return _data.GetInt32((int)NotificationFieldIndex.fldSender); }
			set { _data.SetInt32((int)NotificationFieldIndex.fldSender, value); }
		}

		public string Subject {
			get { return _data.GetString((int)NotificationFieldIndex.fldSubject); }
			set { _data.SetString((int)NotificationFieldIndex.fldSubject, value); }
		}

		public string Content {
			get { return _data.GetString((int)NotificationFieldIndex.fldContent); }
			set { _data.SetString((int)NotificationFieldIndex.fldContent, value); }
		}

		public int MessageTemplate {
			get { return _data.GetInt32((int)NotificationFieldIndex.fldMessageTemplate); }
			set { _data.SetInt32((int)NotificationFieldIndex.fldMessageTemplate, value); }
		}

		public NotificationMechanism Mechanism {
			// The stored int is cast without checking, so a value that matches no
			// NotificationMechanism member comes back as an undefined enum value rather than an
			// error.
			get { return (NotificationMechanism)_data.GetInt32((int)NotificationFieldIndex.fldMechanism); }
			// The enum's underlying int is what gets stored, so a member defined as 3 is written
			// as 3 and read back as the same member.
			set { _data.SetInt32((int)NotificationFieldIndex.fldMechanism, (int)value); }
		}

		/// <summary>
		/// The three boolean flags are separate slots, and no setter here changes one when another
		/// is set.
		/// </summary>
		public bool IsRead {
			get { return _data.GetBoolean((int)NotificationFieldIndex.fldIsRead); }
			set { _data.SetBoolean((int)NotificationFieldIndex.fldIsRead, value); }
		}

		public bool IsDeletedBySender {
			get { return _data.GetBoolean((int)NotificationFieldIndex.fldIsDeletedBySender); }
			set { _data.SetBoolean((int)NotificationFieldIndex.fldIsDeletedBySender, value); }
		}

		public bool IsDeletedByRecipient {
			get { return _data.GetBoolean((int)NotificationFieldIndex.fldIsDeletedByRecipient); }
			set { _data.SetBoolean((int)NotificationFieldIndex.fldIsDeletedByRecipient, value); }
		}

		/// <summary>
		/// These modification fields are ordinary slots that no other setter in this class updates,
		/// so callers have to set them themselves.
		/// </summary>
		public int ModifiedById {
			get { return _data.GetInt32((int)NotificationFieldIndex.fldModifiedById); }
			set { _data.SetInt32((int)NotificationFieldIndex.fldModifiedById, value); }
		}

		public DateTime DateModifiedUTC {
			get { return _data.GetDateTime((int)NotificationFieldIndex.fldDateModifiedUTC); }
			set { _data.SetDateTime((int)NotificationFieldIndex.fldDateModifiedUTC, value); }
		}

		public int ThreadId {
			get { return _data.GetInt32((int)NotificationFieldIndex.fldThreadId); }
			set { _data.SetInt32((int)NotificationFieldIndex.fldThreadId, value); }
		}

		/// <summary>
		/// Returns a label for display. Any type not listed here, including a newly added one,
		/// yields an empty string rather than throwing.
		/// </summary>
		public static string GetNotificationTypeDescription(NotificationType notificationType, string personName, SiteParametersContext store) {
			// Every case returns at once, so case order has no effect. Only the two "for me"
			// assessment cases read personName, and every other case ignores it.
			switch (notificationType) {
				case NotificationType.ConversationThreadAdded:
					return "Clip added to conversation";
				case NotificationType.ConversationThreadCommentAdded:
					return "Comment added to conversation";
				case NotificationType.AssessmentAddedForGroupMember:
					return "Assessments added for people in my groups";
				case NotificationType.AssessmentAddedForMeByAnyone:
					// A null or empty personName leaves the parentheses out. For example "Ann"
					// gives "Assessments added for me (Ann) (by anyone)".
					if(string.IsNullOrEmpty(personName))
						return "Assessments added for me (by anyone)";
					else
						return string.Format("Assessments added for me ({0}) (by anyone)", personName);
				case NotificationType.AssessmentAddedForMeNotByMe:
					// The null-or-empty test doesn't trim, so a name of only spaces still gets
					// parentheses, for example "  " gives "Assessments added for me (  ) (not by
					// myself)".
					if (string.IsNullOrEmpty(personName))
						return "Assessments added for me (not by myself)";
					else
						return string.Format("Assessments added for me ({0}) (not by myself)", personName);
				case NotificationType.AssessmentAlerts:
					return "Assessment Alerts";
				case NotificationType.DoctorConsultation:
					return "New Doctor Consultations";
				case NotificationType.ELearningModuleCompleted:
					// store is dereferenced only in the cases that use the site's literals, so a
					// null store throws only for those types.
					return "ELearning module completed by " + store.AthletesLiteral;
				case NotificationType.EncodingCompletedNotification:
					return "Encoding Completed notifications";
				case NotificationType.MatchImportWithTrx:
					return "Match import (trx attachment)";
				case NotificationType.MatchImportNoTrx:
					return "Match import (no attachment)";
				case NotificationType.FailedDraftAssessmentNotification:
					return "Failed draft assessment notifications";
				case NotificationType.GlobalResourceUploaded:
					// Concatenation with a null ResourcesLiteral yields the fixed text followed by
					// a trailing space, for example "Item Uploaded to Global ", rather than
					// throwing.
					return "Item Uploaded to Global " + store.ResourcesLiteral;
				case NotificationType.GroupResourceUploaded:
					return "Item Uploaded to Group " + store.ResourcesLiteral;
				case NotificationType.GroupPlaylistUploaded:
					return "Playlist Added to Group " + store.ResourcesLiteral;
				case NotificationType.PersonalPlaylistUploaded:
					return "Playlist Added to my Personal " + store.ResourcesLiteral;
				case NotificationType.GroupPlaylistUpdated:
					return "Playlist Updated in Group " + store.ResourcesLiteral;
				case NotificationType.PersonalPlaylistUpdated:
					return "Playlist Updated in my Personal " + store.ResourcesLiteral;
				case NotificationType.GroupMemberPlaylistUpdated:
					return "Playlist Updated in Group Member " + store.ResourcesLiteral;
				case NotificationType.MassageTherapyConsultation:
					return "New Massage Therapy Consultations";
				case NotificationType.NoCurrentRole:
					return "Logon Failures - No Current Role";
				case NotificationType.AppAuthenticationFailed:
					return "App Authentication Failed";
				case NotificationType.NutritionConsultation:
					return "New Nutrition Consultations";
				case NotificationType.PersonAdded:
					return "Admin - Person Added";
				case NotificationType.PersonFirstTimeLogon:
					return "Logon first time";
				case NotificationType.PersonLongTimeLogon:
					// The 90 days appears only in this label text and nothing in this method
					// enforces it.
					return "Logon long time ago (more than 90 days)";
				case NotificationType.PersonalResourceUploaded:
					return "Item Uploaded to my Personal " + store.ResourcesLiteral;
				case NotificationType.PhysioConsultation:
					return "New Physio Consultations";
				case NotificationType.PsychologistConsultation:
					return "New Psychology Consultations";
				case NotificationType.Wildcard:
					return "CC on Wildcard Emails";
				case NotificationType.JuniorWildcard:
					return "CC on Junior Wildcard Emails";
				case NotificationType.PlanningDailySessionNotification:
					return "Daily sessions / calendar items";
				case NotificationType.PlanningComingWeekNotification:
					return "Coming week notification";
				case NotificationType.PlanningComingWeeklyProgramNotification:
					return "Coming weekly program";
				case NotificationType.PlanningComingWeekAndDailyNotification:
					return "Coming week and daily";
				case NotificationType.PlanningComingWeekNotificationGroupWithNames:
					return "Coming week group calendar email (with names)";
				case NotificationType.PlanningComingWeekNotificationGroupWithoutNames:
					return "Coming week group calendar email (without names)";
				case NotificationType.RequestAccessToPerson:
					return "User access request";
				case NotificationType.InjuryStatusChange:
					return "Any Injury Status Change";
				case NotificationType.InjuryStatusChangeUnavailable:
					return "Injury Status Change to Unavailable";
				case NotificationType.AppFirstTimeRun_Rolemembership:
					return "First time run";
				case NotificationType.AppLargeDownloadNotification:
					return "Large download warning";
				case NotificationType.LegacyAppRunNotification:
					return "Legacy App Run warning";
				case NotificationType.ConsultationAddedPendingConsent:
					return "Consultations added pending medical consent";
				case NotificationType.ConsultationAddedPendingConsentWithCurrentGroupMembership:
					return "Consultations added pending medical consent (with current group membership)";
				case NotificationType.MedicalAssessmentAddedPendingConsentWithCurrentGroupMembership:
					return "Medical Assessments pending medical consent (with current group membership)";
				case NotificationType.MedicalAssessmentAddedPendingConsent:
					return "Medical Assessments added pending medical consent";
				case NotificationType.ConsultationAddedWithoutPlayerAccess:
					return "Consultations added pending player access";
				case NotificationType.ConsultationAddedWithoutPlayerAccessWithCurrentGroupMembership:
					return "Consultations added pending player access (with current group membership)";
				case NotificationType.MedicalAssessmentAddedWithoutPlayerAccessWithCurrentGroupMembership:
					return "Medical Assessments added pending player access (with current group membership)";
				case NotificationType.MedicalAssessmentAddedWithoutPlayerAccess:
					return "Medical Assessments added pending player access";
				case NotificationType.MatchImportFeaturingMeWithTrx:
					return "Match import featuring me (trx attachment)";
				case NotificationType.MatchImportFeaturingMeNoTrx:
					return "Match import featuring me (no attachment)";
				case NotificationType.VideoLibraryItemAddedAboutMe:
					return "Item about me added to Video Library";
				case NotificationType.PhysioInterventionConsultation:
					return "New Physio Interventions";
				case NotificationType.SAndCConsultation:
					return "New S&C Consultations";
			}

			// An empty string rather than null is returned, so callers can concatenate or compare
			// the result without a null check.
			return "";
		}

		/// <summary>
		/// Any value not listed here yields "Unknown" rather than an empty string, which is
		/// different from how notification types are handled.
		/// </summary>
		public static string GetContentTypeDescription(NotificationContentType contentType) {
			// No site context is taken here, so every label this method can return is fixed text.
			switch (contentType) {
				case NotificationContentType.Plain:
					return "Plain";
				case NotificationContentType.Content:
					return "Content (insecure)";
				case NotificationContentType.ClearPDFAttachment:
					return "PDF";
				case NotificationContentType.EncryptedPDFAttachment:
					return "Encrypted PDF";
			}

			// This also covers values cast from integers that match no NotificationContentType
			// member.
			return "Unknown";
		}
	}
}
