// Placeholder: the slide blur effect of the quiz screen (not rendered by the headless engine).
