/*
 * Runs the admin1 code import as a background task. It checks that ImportFile is set and exists,
 * then hands the file to GeonamesHelper.ImportAdmin1CodeFile inside one database transaction and
 * commits when the import returns.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using QuaraNo.Cms.Activities;
using QuaraNo.Cms.Threading;

namespace QuaraNo.Cms.Geonames
{
    [ActivityLabel("GeonamesAdmin1codeImport")]
    public class ImportGeonamesAdmin1codeTaskActivity : ActivityBase<ImportGeonamesAdmin1codeTaskActivity>, ActivityTask
    {
        public string TaskID { get ; set ; }

        /// <summary>
        /// ImportFile is excluded from serialization, so it must be assigned on the live instance
        /// before ExecuteTask runs; a reloaded activity has it null and fails the check below.
        /// </summary>
        [IgnoreDataMember]
        public FileInfo ImportFile { get; set; }


        public bool ExecuteTask(CmsRequestContext requestContext)
        {
            if (this.ImportFile == null || !this.ImportFile.Exists)
            {
                throw new Exception("Import file missing");
            }
            var geonamesHelper = requestContext.GetService<GeonamesHelper>();
            using (var helper = Orm.Entities.EntityHelper.Create())
            {
                helper.Transaction();
                geonamesHelper.ImportAdmin1CodeFile(this, requestContext, helper, ImportFile);
                helper.Commit();
            }
            return true;
        }
    }
}
