/*
 * Runs the city import as a background task. It requires an existing ImportFile, then passes it to
 * GeonamesHelper.ImportFile within one transaction and commits only after the helper returns.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using QuaraNo.Cms.Activities;
using QuaraNo.Cms.Threading;

namespace QuaraNo.Cms.Geonames
{
    [ActivityLabel("GeonamesImport")]
    public class ImportGeonamesTaskActivity : ActivityBase<ImportGeonamesTaskActivity>, ActivityTask
    {
        public string TaskID { get; set; }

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
                // Opening the transaction first makes all row saves one unit; if the import
                // throws, the Commit below is never reached.
                helper.Transaction();
                geonamesHelper.ImportFile(this, requestContext, helper, ImportFile);
                helper.Commit();
            }
            return true;
        }
    }
}
