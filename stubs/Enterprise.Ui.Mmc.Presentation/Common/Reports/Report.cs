// Stand-in for the maker's framework (Enterprise.Statistics): a report, its name and its body.
namespace Enterprise.Statistics
{
    public sealed class Report
    {
        public Report(string name, string body)
        {
            Name = name;
            Body = body;
        }

        public string Name { get; private set; }

        public string Body { get; private set; }
    }
}
