/*
 * WCF service contract named solver.json for the solver. SolverStart submits a Plan and returns a
 * Guid; most other operations take a Guid to read status, the plan, the result or its blob, or to
 * cancel or release a job, while SolverJobs and SolverTranslations take no arguments.
 */
using System;
using System.ServiceModel;
using Think.ProblemSolver.Client.Data;

namespace Think.ProblemSolver.Client
{
    [ServiceContract(Name = "solver.json")]
    public interface ISolver
    {
        [OperationContract]
        Guid SolverStart(Plan plan);

        [OperationContract]
        SolverJob SolverStatus(Guid id);

        [OperationContract]
        Plan SolverGetPlan(Guid id);

        [OperationContract]
        SolverResult SolverResult(Guid id);

        [OperationContract]
        string SolverResultBlob(Guid id);

        [OperationContract]
        bool SolverCancel(Guid id);

        [OperationContract]
        bool SolverRelease(Guid id);

        [OperationContract]
        SolverJob[] SolverJobs();

        [OperationContract]
        TranslationString[] SolverTranslations();
    }
}
