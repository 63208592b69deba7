/*
 * Contract for gathering records to sync. Most methods take a user id and a last-sync date and
 * return records marked for insert or update: preferences, schedule items, files, people, legal
 * agreements, consultations, medical events, assessments, notifications, sessions, exercises and
 * conversations. Implementations are IDisposable, so callers should dispose them when done, for
 * example with a using block.
 */
using System;
using System.Collections.Generic;

namespace FenlaNor.AMS.AMSData
{
    public interface IAMSDataAccess : IDisposable
    {
        IList<Metadata.PersonPreference> GetPersonPreferencesForInsertUpdate(int userId, DateTime lastSyncDate);
        Metadata.PersonScheduleItem[] GetPersonScheduleItemsForUpdate(int userId, DateTime lastSyncDate);
        /// <summary>
        /// These two take no arguments and return delete-queue entries and health data points
        /// within a new id range.
        /// </summary>
        IList<Metadata.DeleteQueue> GetDeleteQueuesWithinNewDeleteQueueIdRange();
        IList<Metadata.HealthDataPoint> GetHealthDataPointsWithinNewHealthDataPointIdRange();
        Metadata.StoredFile[] GetStoredFilesForInsertUpdate(int userId, DateTime lastSyncDate);
        Metadata.Person[] GetPersonsForInsertUpdate(int userId, DateTime lastSyncDate);
        Metadata.PersonLegalAgreement[] GetPersonLegalAgreementsForInsertUpdate(int userId, DateTime lastSyncDate);
        /// <summary>
        /// Audits are fetched without a user id or date.
        /// </summary>
        Metadata.Audit[] GetAuditsForInsertUpdate();
        Metadata.Consultation[] GetConsultationsForInsertUpdate(int userId, DateTime lastSyncDate);
        Metadata.MedicalEvent[] GetMedicalEventsForInsertUpdate(int userId, DateTime lastSyncDate);
        Metadata.Assessment[] GetAssessmentsForInsertUpdate(int userId, DateTime lastSyncDate);
        Metadata.Notification[] GetNotificationsForInsertUpdate(int userId, DateTime lastSyncDate);
        IList<Metadata.SCEntitySessionExercise> GetEntitySessionExercisesForInsertUpdate(int userId, DateTime lastSyncDate);
        IList<Metadata.SCPersonSession> GetSCPersonSessionsForInsertUpdate(int userId, DateTime lastSyncDate);
        IList<Metadata.SCPersonSessionHistory> GetSCPersonSessionHistoriesForInsertUpdate(int userId, DateTime lastSyncDate);
        IList<Metadata.SCExercise> GetExercisesForInsertUpdate(int userId, DateTime dateTime);
        IList<Metadata.Conversation> GetConversationsForInsertUpdate(int userId, DateTime lastSyncDate);
        IList<Metadata.ConversationThread> GetConversationThreadsForInsertUpdate(int userId, DateTime lastSyncDate);
        IList<Metadata.ConversationThreadComment> GetConversationThreadCommentsForInsertUpdate(int userId, DateTime lastSyncDate);
    }
}
