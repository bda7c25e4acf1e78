// The generated listeners (src/IActionListener.cs, src/IJingYongActionListener.cs) sit in the
// global namespace, while the build generates their parsers into this folder's namespace.
global using ActionParser = Fenratro.Flow.Parser.ActionParser;
global using JingYongActionParser = Fenratro.Flow.Parser.JingYongActionParser;
