// Stand-in for SimpleJSON (JSON library): src/ only imports the namespace.
namespace SimpleJSON { }
