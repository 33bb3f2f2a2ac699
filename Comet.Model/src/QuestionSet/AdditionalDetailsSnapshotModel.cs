/*
 * Snapshot container that groups question set models and data set models together.
 */
using Comet.Model.Models.DataSet;
using Comet.Model.Models.QuestionSet;

namespace Comet.Model.QuestionSet
{
    public class AdditionalDetailsSnapshotModel
    {
        public List<QuestionSetModel> QuestionSets { get; set; }
        public List<DataSetModel> DataSets { get; set; }


    }
}
