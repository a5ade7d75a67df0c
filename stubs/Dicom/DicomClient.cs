// Stand-in for fo-dicom's Dicom.Network (DicomClient, C-ECHO/C-STORE/C-FIND requests and responses, DicomStatus).
// It does not speak the DICOM upper layer protocol: it sends each request as one JSON line
// {"command", "callingAe", "calledAe", "dataset"} over TCP to the host/port it is given, and reads JSON lines
// {"status", "description", "dataset"} back until a status other than Pending. stubs/PacsServer answers them.
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Dicom.Network
{
    /// <summary>
    /// This stub defines only NotApplicable, while fo-dicom's DicomQueryRetrieveLevel also has
    /// Patient, Study, Series and Image levels.
    /// </summary>
    public enum DicomQueryRetrieveLevel { NotApplicable }

    public enum DicomState { Success, Cancel, Pending, Warning, Failure }

    public sealed class DicomStatus
    {
        public ushort Code { get; }
        public string Description { get; }

        public DicomStatus(ushort code, string description)
        {
            Code = code;
            Description = description;
        }

        // PS3.7 Annex C: 0000 success, FE00 cancel, FF00/FF01 pending, 0001/0107/0116/Bxxx warning, else failure.
        public DicomState State => Code == 0x0000 ? DicomState.Success
            : Code == 0xFE00 ? DicomState.Cancel
            : Code == 0xFF00 || Code == 0xFF01 ? DicomState.Pending
            : Code == 0x0001 || Code == 0x0107 || Code == 0x0116 || (Code & 0xF000) == 0xB000 ? DicomState.Warning
            : DicomState.Failure;

        public static readonly DicomStatus Success = new DicomStatus(0x0000, "Success");
        public static readonly DicomStatus Pending = new DicomStatus(0xFF00, "Pending");
        public static readonly DicomStatus ProcessingFailure = new DicomStatus(0x0110, "Processing Failure");

        public override string ToString() => Description;
    }

    public abstract class DicomResponse
    {
        public DicomStatus Status { get; }
        public DicomDataset Dataset { get; }
        public bool HasDataset => Dataset != null;

        protected DicomResponse(DicomStatus status, DicomDataset dataset)
        {
            Status = status;
            Dataset = dataset;
        }
    }

    public class DicomCEchoResponse : DicomResponse
    {
        public DicomCEchoResponse(DicomStatus status, DicomDataset dataset) : base(status, dataset) { }
    }

    public class DicomCStoreResponse : DicomResponse
    {
        public DicomCStoreResponse(DicomStatus status, DicomDataset dataset) : base(status, dataset) { }
    }

    public class DicomCFindResponse : DicomResponse
    {
        public DicomCFindResponse(DicomStatus status, DicomDataset dataset) : base(status, dataset) { }
    }

    public abstract class DicomRequest
    {
        public DicomDataset Dataset { get; protected set; }

        internal abstract string Command { get; }

        internal abstract void Respond(DicomStatus status, DicomDataset dataset);
    }

    public class DicomCEchoRequest : DicomRequest
    {
        public delegate void ResponseDelegate(DicomCEchoRequest request, DicomCEchoResponse response);

        public ResponseDelegate OnResponseReceived;

        internal override string Command => "C-ECHO";

        internal override void Respond(DicomStatus status, DicomDataset dataset) => OnResponseReceived?.Invoke(this, new DicomCEchoResponse(status, dataset));
    }

    public class DicomCStoreRequest : DicomRequest
    {
        public delegate void ResponseDelegate(DicomCStoreRequest request, DicomCStoreResponse response);

        public ResponseDelegate OnResponseReceived;

        public DicomCStoreRequest(DicomFile file) { Dataset = file.Dataset; }

        internal override string Command => "C-STORE";

        internal override void Respond(DicomStatus status, DicomDataset dataset) => OnResponseReceived?.Invoke(this, new DicomCStoreResponse(status, dataset));
    }

    public class DicomCFindRequest : DicomRequest
    {
        public delegate void ResponseDelegate(DicomCFindRequest request, DicomCFindResponse response);

        public ResponseDelegate OnResponseReceived;

        public DicomQueryRetrieveLevel Level { get; }

        public DicomCFindRequest(DicomQueryRetrieveLevel level)
        {
            Level = level;
            Dataset = new DicomDataset();
        }

        internal override string Command => "C-FIND";

        internal override void Respond(DicomStatus status, DicomDataset dataset) => OnResponseReceived?.Invoke(this, new DicomCFindResponse(status, dataset));

        // Modality worklist query: every key empty (matches all entries), returning the patient keys the
        // callers read and the scheduled procedure step (station AE title, start date, modality).
        public static DicomCFindRequest CreateWorklistQuery()
        {
            // The query here takes no arguments, unlike fo-dicom's CreateWorklistQuery, whose
            // optional patient ID and name, station AE title and name, modality and scheduled date
            // range fill the matching keys instead of leaving them all empty.
            var request = new DicomCFindRequest(DicomQueryRetrieveLevel.NotApplicable);
            foreach (DicomTag tag in new[] { DicomTag.PatientID, DicomTag.PatientName, DicomTag.PatientBirthDate, DicomTag.PatientSex,
                DicomTag.PatientSize, DicomTag.PatientWeight, DicomTag.PatientTelecomInformation, DicomTag.AccessionNumber })
                request.Dataset.Add(tag, string.Empty);

            var step = new DicomDataset();
            step.Add(DicomTag.ScheduledStationAETitle, string.Empty);
            step.Add(DicomTag.ScheduledProcedureStepStartDate, string.Empty);
            step.Add(DicomTag.Modality, string.Empty);
            request.Dataset.Add(new DicomSequence(DicomTag.ScheduledProcedureStepSequence, step));
            return request;
        }
    }

    public class DicomClient
    {
        private readonly List<DicomRequest> requests = new List<DicomRequest>();

        public void AddRequest(DicomRequest request) => requests.Add(request);

        // Requests go one at a time over the stand-in's line protocol, so there is no window to negotiate.
        public void NegotiateAsyncOps(int invoked, int performed) { }

        public Task SendAsync(string host, int port, bool useTls, string callingAe, string calledAe)
            => Task.Run(() => Send(host, port, useTls, callingAe, calledAe));

        // useTls: the stand-in PACS offers no TLS; the flag is not used.
        public void Send(string host, int port, bool useTls, string callingAe, string calledAe)
        {
            using var tcp = new TcpClient(host, port);
            var reader = new StreamReader(tcp.GetStream());
            var writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true, NewLine = "\n" };

            foreach (DicomRequest request in requests)
            {
                writer.WriteLine(new JsonObject
                {
                    ["command"] = request.Command,
                    ["callingAe"] = callingAe,
                    ["calledAe"] = calledAe,
                    ["dataset"] = request.Dataset == null ? null : DicomJson.ToJson(request.Dataset)
                }.ToJsonString());

                DicomStatus status;
                do
                {
                    JsonNode response = JsonNode.Parse(reader.ReadLine() ?? throw new DicomException($"{host}:{port} closed the association"));
                    status = new DicomStatus((ushort)(int)response["status"], (string)response["description"]);
                    request.Respond(status, response["dataset"] is JsonObject dataset ? DicomJson.FromJson(dataset) : null);
                } while (status.Code == DicomStatus.Pending.Code);
            }
            requests.Clear();
        }
    }
}
