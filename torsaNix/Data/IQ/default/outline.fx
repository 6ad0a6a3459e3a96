// Placeholder: the engine default outline effect (not rendered by the headless engine).
