// A plain stand-in for the remote solver service, not the real optimizer: it serves ISolver over
// SOAP at /solver.svc, on the address given with --urls.
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using SoapCore;
using Think.ProblemSolver.Client;
using Think.ProblemSolver.Client.Stubs;

SolverHost.Build(args).Run();

namespace Think.ProblemSolver.Client.Stubs
{
    public static class SolverHost
    {
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Services.AddSoapCore();
            builder.Services.AddSingleton<ISolver, SolverService>();
            var app = builder.Build();
            ((IApplicationBuilder)app).UseSoapEndpoint<ISolver>("/solver.svc", new SoapEncoderOptions(), SoapSerializer.DataContractSerializer);
            return app;
        }
    }
}
