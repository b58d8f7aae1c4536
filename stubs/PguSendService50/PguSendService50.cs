// Заменитель (stand-in) областного сервиса ПГУ 50 (контракт IPguSendService50): сам сервис здесь недоступен.
// Отвечает по SOAP 1.1 поверх HTTP (System.Net.HttpListener на 127.0.0.1) на шесть операций контракта в сообщениях
// document/literal пространства http://tempuri.org/, как их пишет и читает клиент PguSendService50Client.
// Заявления хранит в памяти: номер заявления — порядковый, отправитель — СНИЛС физического лица или ОГРН организации.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace PguSendService50StandIn
{
    public class PguSendService50 : IDisposable
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Tempuri = "http://tempuri.org/";
        private static readonly XNamespace Instance = "http://www.w3.org/2001/XMLSchema-instance";
        private static readonly XNamespace Arrays = "http://schemas.microsoft.com/2003/10/Serialization/Arrays";
        private static readonly XNamespace Contract = "http://schemas.datacontract.org/2004/07/PguSendService50";

        private readonly HttpListener _listener = new HttpListener();
        private readonly List<Claim> _claims = new List<Claim>();
        private int _persons;

        /// <summary>
        /// Запускает сервис на свободном порту 127.0.0.1
        /// </summary>
        public PguSendService50()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Uri = "http://127.0.0.1:" + port + "/PguSendService50.svc";
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            Task.Run(Listen);
        }

        /// <summary>
        /// Адрес сервиса (значение областной опции 107)
        /// </summary>
        public string Uri { get; }

        /// <summary>
        /// Принятые заявления
        /// </summary>
        public IReadOnlyList<Claim> Claims
        {
            get { lock (_claims) return _claims.ToList(); }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private async Task Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            XElement response;
            try
            {
                var request = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                lock (_claims)
                    response = new XElement(Tempuri + (request.Name.LocalName + "Response"), Operate(request));
                context.Response.StatusCode = 200;
            }
            catch (Exception exp)
            {
                response = new XElement(Soap + "Fault", new XElement("faultcode", "s:Client"), new XElement("faultstring", exp.Message));
                context.Response.StatusCode = 500;
            }
            var envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap), new XAttribute(XNamespace.Xmlns + "i", Instance),
                new XElement(Soap + "Body", response));
            var body = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private IEnumerable<XElement> Operate(XElement request)
        {
            var operation = request.Name.LocalName;
            switch (operation)
            {
                case "SaveClaimRequest":
                    var claim = new Claim
                    {
                        Number = _claims.Count + 1,
                        PersonId = Value(request, "personId") ?? "P" + (++_persons),
                        Fields = request.Elements().ToDictionary(x => x.Name.LocalName, x => Value(request, x.Name.LocalName))
                    };
                    _claims.Add(claim);
                    return new[] { Result(operation, claim.Number.ToString(CultureInfo.InvariantCulture)), Part("outPersonId", claim.PersonId) };
                case "SetStatus":
                    var status = new ClaimStatus
                    {
                        StatusCode = long.Parse(Value(request, "statusCode"), CultureInfo.InvariantCulture),
                        Comment = Value(request, "comment"),
                        Author = Value(request, "author"),
                        File = Value(request, "byteArray") == null ? null : Convert.FromBase64String(Value(request, "byteArray")),
                        RequestCode = Value(request, "requestCode")
                    };
                    Find(Value(request, "orderId")).Statuses.Add(status);
                    return new[] { Result(operation, null) };
                case "FindClaim":
                    var id = Value(request, "id");
                    var found = _claims.Where(x => x.Number.ToString(CultureInfo.InvariantCulture) == id || x.Fields["customClaimNumber"] == id).ToList();
                    return new[]
                    {
                        Result(operation, found.Count.ToString(CultureInfo.InvariantCulture)),
                        Part("countError", found.Count == 0 ? "1" : "0"),
                        Part("error", found.Count == 0 ? "Заявление " + id + " не найдено" : null),
                        new XElement(Tempuri + "listFindClaim", found.Select(x => new XElement(Arrays + "long", x.Number)))
                    };
                case "GetStatus":
                    foreach (var number in request.Element(Tempuri + "listClaim").Elements())
                        Find(number.Value);
                    return new XElement[0];
                case "FindClaims":
                    var sender = Value(request, "senderCode");
                    return new[]
                    {
                        new XElement(Tempuri + "FindClaimsResult", _claims.Where(x => x.SenderCode == sender).Select(x => new XElement(Contract + "EisouStatement",
                            Member("CreateDate", x.Fields["claimCreate"]), Member("Id", x.Number.ToString(CultureInfo.InvariantCulture)),
                            Member("SenderName", x.SenderName), Member("ServiceName", x.Fields["serviceType"]),
                            Member("StatusCode", x.Statuses.Select(s => s.StatusCode.ToString(CultureInfo.InvariantCulture)).LastOrDefault()))))
                    };
                case "FillPhotocopy2401":
                    return new XElement[0];
                default:
                    throw new InvalidOperationException("Неизвестная операция " + operation);
            }
        }

        private Claim Find(string number)
        {
            var claim = _claims.FirstOrDefault(x => x.Number.ToString(CultureInfo.InvariantCulture) == number);
            if (claim == null)
                throw new InvalidOperationException("Заявление " + number + " не найдено");
            return claim;
        }

        private static string Value(XElement request, string name)
        {
            var element = request.Element(Tempuri + name);
            return element == null || (string)element.Attribute(Instance + "nil") == "true" ? null : element.Value;
        }

        private static XElement Result(string operation, string value)
        {
            return Part(operation + "Result", value);
        }

        private static XElement Part(string name, string value)
        {
            return Nillable(Tempuri + name, value);
        }

        private static XElement Member(string name, string value)
        {
            return Nillable(Contract + name, value);
        }

        private static XElement Nillable(XName name, string value)
        {
            return value == null ? new XElement(name, new XAttribute(Instance + "nil", "true")) : new XElement(name, value);
        }

        /// <summary>
        /// Заявление в сервисе
        /// </summary>
        public class Claim
        {
            public long Number { get; set; }

            public string PersonId { get; set; }

            /// <summary>
            /// Поля запроса SaveClaimRequest по именам параметров
            /// </summary>
            public Dictionary<string, string> Fields { get; set; }

            public List<ClaimStatus> Statuses { get; } = new List<ClaimStatus>();

            public string SenderCode
            {
                get { return Fields["isFl"] == "true" ? Fields["snils"] : Fields["ogrn"]; }
            }

            public string SenderName
            {
                get { return Fields["isFl"] == "true" ? string.Join(" ", new[] { Fields["surname"], Fields["firstName"], Fields["middleName"] }.Where(x => x != null)) : Fields["orgName"]; }
            }
        }

        /// <summary>
        /// Состояние, проставленное заявлению
        /// </summary>
        public class ClaimStatus
        {
            public long StatusCode { get; set; }

            public string Comment { get; set; }

            public string Author { get; set; }

            public byte[] File { get; set; }

            public string RequestCode { get; set; }
        }
    }
}
