// Stand-in for the KGFUtils library: Parsing imports its namespace and calls nothing from it.
namespace KGFUtils { }
