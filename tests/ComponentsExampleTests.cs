using System;
using System.IO;
using Xunit;

public class ComponentsExampleTests {
	// Worked by hand: the Shot button sits at x=2 with a unit box, so the ray from the camera enters it at z=-0.5;
	// the tween from 42 to 100 over 0.5s moves 116 a second, in 0.125s frames; bit i of the mask lights sprite i.
	[Fact]
	public void PrintsWhatEachComponentComputesFromItsInputs() {
		var output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try {
			ComponentsExample.Run();
		} finally {
			Console.SetOut(console);
		}
		Assert.Equal(new[] {
			"pad, mouse down on Shot: pressed Shot at (2, 0, -0.5); newly pressed Shot",
			"pad, mouse held on Shot, key LeftArrow down: pressed Left at (-2, 0, 0), Shot at (2, 0, -0.5); newly pressed Left",
			"pad, mouse up, key LeftArrow held: pressed Left at (-2, 0, 0); newly pressed none",
			"message window 0.125s after three messages: Hello",
			"message window 0.5s after three messages: Hello / Welcome",
			"message window 1s after three messages: Welcome / Bye",
			"sprite number 42: digit0 digit4 digit2",
			"sprite number tween to 100 over 0.5s, frame 1: 56 digit0 digit5 digit6",
			"sprite number tween to 100 over 0.5s, frame 2: 71 digit0 digit7 digit1",
			"sprite number tween to 100 over 0.5s, frame 3: 85 digit0 digit8 digit5",
			"sprite number tween to 100 over 0.5s, frame 4: 100 digit1 digit0 digit0",
			"sprite array bits 6 (0110): star_off star_on star_on star_off",
			"sprite array bits 12 (1100): star_off star_off star_on star_on",
			"cubic through (0,1) (1,2) (2,9), slope 0 at 0: a=1 b=0 c=0 d=1",
			"cubic through (0,0) (1,1), slope 0 at 0 and 1: a=-2 b=3 c=0 d=0",
		}, output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
	}
}
