using System.Runtime.CompilerServices;

// The tests drive the show through its internal screens and command-line options.
[assembly: InternalsVisibleTo("Quiz.Tests")]
