/*
 * Records a person's acceptance or refusal of a legal agreement. A refusal only writes a Decline
 * audit entry. An acceptance first inserts a new PersonLegalAgreement row or updates the existing
 * one for that person and agreement, then writes an Accept audit entry. The Get methods only build
 * objects, while the two public actions assign audit IDs from the Audit sequence and persist
 * through the ORM.
 */
using FenlaNor.AMS.Metadata;
using System;


namespace FenlaNor.AMS.AMSData
{
    public static class PersonLegalAgreementHelper
    {
        /// <summary>
        /// Writes nothing to the agreement records; the refusal exists only as an audit row.
        /// </summary>
        public static void CancelLegalAgreement(
            IDataAccess dataAccess, int userId, int roleId, int regionId,
            int pendingLegalAgreementId,
            string legalAgreementTitle,
            string requestUserHostAddress )
        {
            Metadata.Audit auditEntry = GetCancelLegalAgreement( dataAccess,
                userId, roleId, regionId, pendingLegalAgreementId, legalAgreementTitle,
                requestUserHostAddress );

            // The builder leaves AuditId unset, so an ID is drawn here just before the insert.
            auditEntry.AuditId = dataAccess.GetNextNumber( AutoNumberType.Audit, 1 );

            Metadata.AuditOrm.AddNew( auditEntry, dataAccess.Orm );
        }

        public static Metadata.Audit GetCancelLegalAgreement( 
            IDataAccess dataAccess, int userId, int roleId, int regionId,
            int pendingLegalAgreementId,
            string legalAgreementTitle,
            string requestUserHostAddress )
        {
            return new Metadata.Audit
            {
                AuditItem = AuditType.LegalAgreement,
                Action = AuditAction.Decline,
                KeyValue1 = pendingLegalAgreementId,
                IPAddress = requestUserHostAddress,
                PersonId = userId,
                Text = "Did NOT agree to " + legalAgreementTitle,
                RegionId = regionId,
                RoleId = roleId
            };
        }

        /// <summary>
        /// Stamps the agreement as agreed now by the user, then audits the acceptance.
        /// </summary>
        public static void AcceptLegalAgreement(
            IDataAccess dataAccess, int userId, int roleId, int regionId,
            int pendingLegalAgreementId,
            string legalAgreementTitle,
            string requestUserHostAddress )
        {
            DateTime utcNow = DateTime.UtcNow;

            // The lookup result decides between inserting and updating below, and is also passed
            // to the builder.
            Metadata.PersonLegalAgreement original
                = dataAccess.FindByPersonIdAndLegalAgreementId( userId, pendingLegalAgreementId );

            Metadata.PersonLegalAgreement personLegalAgreement 
                = GetPersonLegalAgreement( dataAccess,
                    userId, pendingLegalAgreementId, utcNow, original );

            if ( original == null )
            {
                Metadata.PersonLegalAgreementOrm.AddNew( personLegalAgreement, dataAccess.Orm );
            }
            else
            {
                Metadata.PersonLegalAgreementOrm.Update( personLegalAgreement, dataAccess.Orm );
            }

            // The audit entry is written after the agreement row is saved.
            Metadata.Audit auditEntry = GetAcceptLegalAgreementAudit( dataAccess,
                userId, roleId, regionId, pendingLegalAgreementId, legalAgreementTitle,
                requestUserHostAddress );

            auditEntry.AuditId = dataAccess.GetNextNumber( AutoNumberType.Audit, 1 );

            Metadata.AuditOrm.AddNew( auditEntry, dataAccess.Orm );
        }

        /// <summary>
        /// When original exists it is changed in place and returned as the same object, so
        /// re-accepting moves DateAgreedUtc to now. Otherwise a new record is built with an ID from
        /// the PersonLegalAgreement sequence and equal agreed and updated times; in both cases the
        /// user is recorded as the updater.
        /// </summary>
        public static Metadata.PersonLegalAgreement GetPersonLegalAgreement( 
            IDataAccess dataAccess, int userId,
            int pendingLegalAgreementId, DateTime utcNow, Metadata.PersonLegalAgreement original )
        {
            Metadata.PersonLegalAgreement personLegalAgreement;
            if ( original == null )
            {
                personLegalAgreement = new Metadata.PersonLegalAgreement();

                personLegalAgreement.PersonLegalAgreementId 
                    = dataAccess.GetNextNumber( AutoNumberType.PersonLegalAgreement, 1 );
                personLegalAgreement.PersonId = userId;
                personLegalAgreement.LegalAgreementId = pendingLegalAgreementId;

                personLegalAgreement.DateAgreedUtc = utcNow;
                personLegalAgreement.DateUpdatedUtc = utcNow;
                personLegalAgreement.UpdatedById = userId;
            }
            else
            {
                personLegalAgreement = original;
                personLegalAgreement.DateAgreedUtc = utcNow;
                personLegalAgreement.DateUpdatedUtc = utcNow;
                personLegalAgreement.UpdatedById = userId;
            }

            return personLegalAgreement;
        }

        /// <summary>
        /// Builds the Accept entry without an AuditId; the caller assigns one before inserting.
        /// </summary>
        public static Metadata.Audit GetAcceptLegalAgreementAudit( 
            IDataAccess dataAccess, int userId, int roleId, int regionId,
            int pendingLegalAgreementId,
            string legalAgreementTitle,
            string requestUserHostAddress )
        {
            return new Metadata.Audit
            {
                AuditItem = AuditType.LegalAgreement,
                Action = AuditAction.Accept,
                KeyValue1 = pendingLegalAgreementId,
                IPAddress = requestUserHostAddress,
                PersonId = userId,
                Text = "Agreed to " + legalAgreementTitle,
                RegionId = regionId,
                RoleId = roleId
            };
        }
    }
}
